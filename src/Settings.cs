/*
 * Stores sound effect, music and vibration toggles in PlayerPrefs as 1 or 0, and each getter
 * treats a missing key as on.
 */
using Collections = System.Collections.Generic;

// bool値ではなくIntで格納。
public static class Settings{
    private static string BGM_KEY         = "IsBgmOn";
    private static string SE_KEY          = "IsSeOn";
    /// <summary>
    /// Changing any key string loses saved choices, which then read back as the default of on.
    /// </summary>
    private static string VIBRATION_KEY   = "IsVibrationOb";

    public static bool IsSeOn() {
        // Only a stored 1 counts as on; any other stored int reads as off.
        return ( UnityEngine.PlayerPrefs.GetInt(SE_KEY, 1) == 1);
    }

    public static bool IsBgmOn() {
        return ( UnityEngine.PlayerPrefs.GetInt(BGM_KEY, 1) == 1);
    }

    public static bool IsVibrationOn() {
        return ( UnityEngine.PlayerPrefs.GetInt(VIBRATION_KEY, 1) == 1);
    }

    public static void SetSe(bool isPlaySe) {
        UnityEngine.PlayerPrefs.SetInt(SE_KEY, isPlaySe ? 1 : 0);
    }

    public static void SetBgm(bool isPlayBgm) {
        UnityEngine.PlayerPrefs.SetInt(BGM_KEY, isPlayBgm ? 1 : 0);
    }

    public static void SetVibration(bool isUseVibration) {
        UnityEngine.PlayerPrefs.SetInt(VIBRATION_KEY, isUseVibration ? 1 : 0);
    }

}
