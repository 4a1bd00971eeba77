/*
 * Base for menu buttons that show a page in an in-game web view. Each button creates its window
 * from the web view prefab under the UI root on first use, then reuses it for every later URL.
 * Subclasses can change the attached controller through AddController, and the static
 * ShowInstantWebView opens a separate window with no close button.
 */
using UnityEngine;

public class WebViewButton : MenuButton {

    /// <summary>
    /// Each button instance keeps its own window, created lazily by ShowWebView.
    /// </summary>
    WebViewController controller;

    public virtual void ShowWebView(string url)
    {
        if (controller == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/WebViewPrefab");
            GameObject webViewWindow = NGUITools.AddChild(RootObject(), prefab);
            controller = AddController(webViewWindow);
        }
        // The window is activated on every call, so a previously deactivated window shows again.
        controller.gameObject.SetActive(true);
        controller.InitWebView(url);
    }
    /// <summary>
    /// Requires an earlier ShowWebView call, because controller is still null before it.
    /// </summary>
    public void SetBackGround(string index, string background)
    {
        controller.InitBackground(index, background);
    }

    /// <summary>
    /// Subclasses can override this to attach a different controller to the new window.
    /// </summary>
    public virtual WebViewController AddController(GameObject obj)
    {
        return obj.AddComponent<WebViewController>();
    }

    /// <summary>
    /// A new window is created on every call and is not cached; its close button is hidden.
    /// </summary>
    public static void ShowInstantWebView(string url, string bgIndex,string background)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/WebViewPrefab");
        GameObject webViewWindow = NGUITools.AddChild(RootObject(), prefab);
        WebViewController webViewController =  webViewWindow.AddComponent<WebViewController>();
        webViewController.gameObject.SetActive(true);
        webViewController.InitWebView(url);
        webViewController.InitBackground(bgIndex, background);
        webViewController.HideCloseButton();
    }
}
