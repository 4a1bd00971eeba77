/*
 * Web view button for the terms of service. Clicks on it do nothing; Show opens the webview/tos
 * page with its backgrounds, and AddController supplies a TOSWebViewController.
 */
using UnityEngine;

public class TOSButton : APIWebViewButton
{

    private const string TOS_URL = "webview/tos";

    public override void OnClick()
    {
    }

    public void Show()
    {
        ShowWebView(TOS_URL);
        SetBackGround("index_rule", "indexBG_orange");
    }

    public override WebViewController AddController(GameObject obj)
    {
        return obj.AddComponent<TOSWebViewController>();
    }
}
