/*
 * Marks session boundaries through FoxPlugin: a start on Awake and on resume, an end when the app
 * pauses or quits.
 */
using UnityEngine;

public class FoxSessionManager : SingletonMonoBehaviour<FoxSessionManager>
{
    void Awake()
    {
        FoxPlugin.sendStartSession();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            FoxPlugin.sendEndSession();
        }
        else
        {
            FoxPlugin.sendStartSession();
        }
    }

    void OnApplicationQuit()
    {
        FoxPlugin.sendEndSession();
    }
}
