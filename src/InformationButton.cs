/*
 * Opens the news list in the web view, with its URL resolved by APIWebViewButton, then sets its
 * background.
 */
using UnityEngine;

public class InformationButton : APIWebViewButton {

    const string INFO_URL = "webview/news/list";

    public override void OnClick()
    {
        ShowWebView(INFO_URL);
        SetBackGround("index_Info", "indexBG_orange");
    }
}
