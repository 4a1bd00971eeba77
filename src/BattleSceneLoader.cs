/*
 * Starts a battle by storing "puzzle" as the scene to reach next, then switching to the "loading"
 * scene.
 */
using UnityEngine;

public class BattleSceneLoader : MonoBehaviour {

    public static void Load() {
        PlayerStatus.nextScene = "puzzle";
        Application.LoadLevel("loading");
    }

}
