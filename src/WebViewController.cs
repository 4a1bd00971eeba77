/*
 * Frame around a native web view. Awake finds the background pieces, title sprites and close
 * button by child name and wires up the close button. InitBackground sets the title sprites and
 * stretches the frame once. InitWebView loads the WebView prefab and places the view inside
 * margins derived from the screen size. CloseButton destroys the view and hides the frame.
 */
using UnityEngine;

public class WebViewController : MonoBehaviour {


    private const int DEFAULT_HEIGHT = 1136;
    private const int DEFAULT_WIDTH = 640;

    private GameObject topBG;

    private GameObject bottomBG;

    private GameObject centerBG;

    private GameObject webViewObject;

    private UIButton closeButton;

    private UIRootScale rootScale;

	private	UISprite titleSprite;

	private UISprite titleBGSprite;

	private UISprite underButtonSprite;

	/// <summary>
	/// Set by InitBackground, so later calls are ignored, including their sprite names.
	/// </summary>
	private bool inited = false;

	// Use this for initialization
	void Awake () {
        rootScale = GameObject.Find("NGUIRoot").GetComponent<UIRootScale>();

        topBG = this.gameObject.transform.FindChild("BGTop").gameObject;

		titleSprite = topBG.transform.FindChild("Title").GetComponent<UISprite>();
		titleBGSprite = topBG.transform.FindChild("TitleBG").GetComponent <UISprite>();

        centerBG = this.gameObject.transform.FindChild("BGCenter").gameObject;

        bottomBG = this.gameObject.transform.FindChild("BGBottom").gameObject;

        closeButton = this.gameObject.transform.FindChild("CloseButton").GetComponent<UIButton>();

        EventDelegate.Add(closeButton.onClick, CloseButton);

		underButtonSprite = this.gameObject.transform.FindChild ("UnderButtonSprite").GetComponent<UISprite> ();
	}

	public void InitBackground(string titleSpriteName, string bgSpriteName){
		if(inited){
			return;
		}

		titleBGSprite.spriteName = bgSpriteName;
		titleSprite.spriteName = titleSpriteName;

		int height = rootScale.Height;
		// For a root height of 1136, margin is 176: the center grows by 176, and the top and
		// bottom pieces each move 88 outward.
		int margin = height - 960;

		//ウィンドウサイズの変更
		centerBG.GetComponent<UISprite> ().height += margin;

		//背景ウィンドウの位置調整
		bottomBG.transform.localPosition += Vector3.down * margin / 2;
		topBG.transform.localPosition += Vector3.up * margin / 2;
		this.inited = true;
	}

	public void InitWebView(string url){
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/Menu/WebView");
		webViewObject = NGUITools.AddChild (this.gameObject, prefab);

        this.gameObject.SetActive(true);

        WebViewObject webView = webViewObject.GetComponent<WebViewObject>();

        webView.Init();
        webView.LoadURL(url);
        webView.SetVisibility(true);

        int baseMargin = CalcSideMargin();

        // Top and bottom margins are fixed fractions of screen height; at 1136 pixels the top gets
        // 200.
        webView.SetMargins(baseMargin, (int)(Screen.height / GetHeaderSpaceAspect()), baseMargin, (int)(Screen.height / GetFooterSpaceAspect()));

    }

    private float GetFactor(){
        float assetAspect = 1.775f;
        float currentHeight = Screen.height / assetAspect;
        return currentHeight / Screen.width;
    }

    private float GetHeaderSpaceAspect(){
        return 5.68f;
    }

    private float GetFooterSpaceAspect(){
        return 6.8848486f;
    }

	private int CalcSideMargin(){
		float assetAspect = 1.775f;

		float currentHeight = Screen.height / assetAspect;

		// On screens wider than height / 1.775, the side margins center a column of that width:
		// 1536 x 2048 gives about 1153 and a margin of 191, while 640 x 1136 gives 640 and a
		// margin of 0.
		return currentHeight < Screen.width ? (Screen.width - (int)currentHeight) / 2 : 0;
	}

    public virtual void CloseButton() {

        Destroy(webViewObject);
        this.gameObject.SetActive(false);
    }

	public void ChangeUnderButtonSprite(string name){
		underButtonSprite.spriteName = name;
		// The sprite is always resized to 96 by 32, whatever its name.
		underButtonSprite.SetDimensions (96,32);
	}

    public void HideCloseButton()
    {
        this.closeButton.gameObject.SetActive(false);
        this.underButtonSprite.alpha = 0;
    }
}
