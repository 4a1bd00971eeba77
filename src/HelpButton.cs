/*
 * Opens the help page in the in-game web view with the player's id attached, then sets the help
 * background.
 */
using UnityEngine;

public class HelpButton : WebViewButton {

    const string HELP_URL = "webview/help";

    public override void OnClick()
    {
        Network.ApiClient client = Network.NetworkUtil.GetClient();
        Network.IRequest req = client.MakeRequest(HELP_URL, false);
        // The client's userId is appended to the request URL as an extra userId query parameter.
        ShowWebView(string.Format("{0}&userId={1}", req.GetURL(), Network.NetworkUtil.GetClient().userId));
        // This must follow ShowWebView, which creates the controller that SetBackGround uses on
        // the first click.
        SetBackGround("index_Help", "indexBG_orange");
    }
}
