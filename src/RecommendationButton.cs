/*
 * Opens the recommendation page in a web view for gachaId 1, building the address from a request's
 * URL, then sets the page background.
 */
using UnityEngine;
using Network;

public class RecommendationButton : WebViewButton
{
    private const string url = "webview/gacha/recommend";

    private void OnClick()
    {
        ApiClient client = NetworkUtil.GetClient();
        IRequest request = client.MakeRequest(url, false);

        ShowWebView(string.Format("{0}&gachaId={1}", request.GetURL(), 1));
        SetBackGround("index_RecommendCard", "indexBG_yellow");
    }
}
