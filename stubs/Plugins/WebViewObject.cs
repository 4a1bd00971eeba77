// Stand-in for the web view plug-in: keeps its URL and visibility and logs each call.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url { get; private set; }
	public bool visibility { get; private set; }

	public void Init() { Debug.Log("WebViewObject.Init()"); }
	public void LoadURL(string url) { this.url = url; Debug.Log("WebViewObject.LoadURL(" + url + ")"); }
	public void SetVisibility(bool v) { visibility = v; Debug.Log("WebViewObject.SetVisibility(" + v + ")"); }
	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("WebViewObject.SetMargins(" + left + ", " + top + ", " + right + ", " + bottom + ")");
	}
}
