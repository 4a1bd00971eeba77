/*
 * Builds a request for the given API path through the shared network client, then opens the web
 * view at that request's URL rather than at the bare path.
 */
using UnityEngine;

public class APIWebViewButton : WebViewButton
{
    public override void ShowWebView(string url)
    {
        Network.ApiClient client = Network.NetworkUtil.GetClient();
        Network.IRequest req = client.MakeRequest(url, false);
        base.ShowWebView(req.GetURL());
    }
}
