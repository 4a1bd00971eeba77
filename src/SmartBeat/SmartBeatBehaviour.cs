/*
 * Initializes SmartBeat on Awake with the key constant and an enabled flag that is always true. It
 * then turns on logging, debug logging and log redirection, and reports each application pause
 * change.
 */
using UnityEngine;

namespace SmartBeat
{
  public class SmartBeatBehaviour : MonoBehaviour
  {
    #region Constants (1) 

    /* ここにAppKeyを入力してください */
    private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";

    #endregion Constants 

    #region Methods (5) 

    // Private Methods (4) 

    private void Awake()
    {
      SmartBeat.init(APP_KEY, enabled());
      init();
    }

    private void init()
    {
      SmartBeat.enableLog();
      SmartBeat.enableDebugLog("LogTag");
      SmartBeat.enableLogRedirect("Unity");
    }

    private bool enabled()
    {
      return true;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
      SmartBeat.onPause (pauseStatus);
    }
    #endregion Methods 
  }
}
