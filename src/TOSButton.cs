using UnityEngine;

public class TOSButton : APIWebViewButton
{

    private const string HELP_URL = "webview/tos";

    /// <summary>
    /// Empty override: the web view opens only through Show.
    /// </summary>
    public override void OnClick()
    {
    }

    public void Show()
    {
        ShowWebView(HELP_URL);
        // The web view is opened before the background sprites are set.
        SetBackGround("index_rule", "indexBG_orange");
    }

    public override WebViewController AddController(GameObject obj)
    {
        return obj.AddComponent<TOSWebViewController>();
    }
}
