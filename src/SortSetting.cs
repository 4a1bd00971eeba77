/*
 * Saves the chosen sort order, element, status and sort button label in PlayerPrefs so they
 * survive restarts, with a default returned for each when nothing is stored. Each value has its
 * own getter and setter and none of them checks the others.
 */
using Collections = System.Collections.Generic;

// supporter もSortSettingを使用出来るように変更。
//フレンドの倉庫表示の設定も忘れ物ページで扱えるように仕様変更。簡単のためクラス・ファイル名は絶対パスのままにしておく
public static class SortSetting{
    /// <summary>
    /// Changing these key strings makes stored choices read back as defaults.
    /// </summary>
    private static string ORDER_KEY        = "isAscending";
    private static string ELEMENT_KEY      = "cardElement";
    private static string STATUS_KEY       = "cardStatus";

    //地味に改修が面倒だったので追加で対応
    private static string BUTTON_LABEL_KEY = "buttonLabel";

    /// <summary>
    /// Returns the stored int as is, 0 when unset; callers decide which values mean ascending.
    /// </summary>
    public static int IsAscending() {
        return ( UnityEngine.PlayerPrefs.GetInt(ORDER_KEY, 0) );
    }

    public static void SetIsAscending( int isAscending ) {
        UnityEngine.PlayerPrefs.SetInt(ORDER_KEY, isAscending);
    }

    public static int GetElement() {
        return ( UnityEngine.PlayerPrefs.GetInt(ELEMENT_KEY, 0) );
    }

    public static string GetButtonLabel() {
        // When unset returns 属性順; label and status are saved by separate setters, so callers must
        // save both to keep them in step.
        return ( UnityEngine.PlayerPrefs.GetString(BUTTON_LABEL_KEY, "属性順"));
    }

    public static void SetElement( int element ) {
        UnityEngine.PlayerPrefs.SetInt(ELEMENT_KEY, element);
    }

    public static string GetStatus() {
        return ( UnityEngine.PlayerPrefs.GetString(STATUS_KEY, "attribute"));
    }

    public static void SetStatus( string status ) {
        UnityEngine.PlayerPrefs.SetString(STATUS_KEY, status);
    }

    public static void SetButtonLabel( string label ) {
        UnityEngine.PlayerPrefs.SetString(BUTTON_LABEL_KEY, label);
    }

}
