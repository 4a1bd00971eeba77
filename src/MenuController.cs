/*
 * Runs the home submenu: Show loads the player's card art, plays the character, button and banner
 * tweens forward, and fetches my-page data. Hide plays the same tweens in reverse and deactivates
 * the page once the character fade finishes. A successful fetch fills the banners, the present
 * count and the first news line, and opens a login bonus window when one is pending.
 */
using UnityEngine;
using System.Collections;

public class MenuController : SubMenuController {

    [SerializeField]
    UITexture characterTexture;

    [SerializeField]
    TweenAlpha characterAlpha;

    [SerializeField]
    TweenPosition characterPosition;

    [SerializeField]
    TweenAlpha buttonAlpha;

    [SerializeField]
    TweenPosition buttonPosition;

    [SerializeField]
    TweenAlpha advAlpha;

    [SerializeField]
    AdvController advController;

    [SerializeField]
    GameObject infoBar;

    [SerializeField]
    GameObject mainPage;

    [SerializeField]
    PresentButton presentButton;

    [SerializeField]
    UILabel infoLabel;

    LoginBonusController loginBonusController;

    void Awake()
    {
        LoadCharacterTexture();
    }

    public override void Show()
    {
        // The texture is loaded again on every show, so a change of PlayerStatus.myPageCardId
        // appears on the next visit.
        LoadCharacterTexture();
        page = mainPage;
        ActivePage();
        characterPosition.PlayForward();
        characterAlpha.PlayForward();
        buttonPosition.PlayForward();
        buttonAlpha.PlayForward();
        advAlpha.PlayForward();
        // Removing the handler added by Hide stops the forward fade's finish from deactivating the
        // page that is being shown.
        EventDelegate.Remove(characterAlpha.onFinished, InactivePage);
        // Data is fetched again on every show.
        GetMyPageInfo();
    }

    public override void Hide()
    {
        characterPosition.PlayReverse();
        characterAlpha.PlayReverse();
        buttonPosition.PlayReverse();
        buttonAlpha.PlayReverse();
        advAlpha.PlayReverse();
        // The page is deactivated only when the character fade-out finishes, not at once.
        EventDelegate.Add(characterAlpha.onFinished, InactivePage);
        advController.ResetScrollView();
    }

    /// <summary>
    /// Intentionally empty, as this page is the menu itself.
    /// </summary>
    public override void MoveToMenu()
    {
    }

    void LoadCharacterTexture()
    {
        characterTexture.mainTexture = TextureHolder.GetCharacter(PlayerStatus.myPageCardId, true);
    }

    public void CloseInfoBar()
    {
        infoBar.SetActive(false);
    }

    const string INFO_URL = "http://dev.example/webview/news/list?ts=1411364944&rev=1&pid=1884&ver=1.1&sig=SIGNATURE_PLACEHOLDER";

    /// <summary>
    ///  マイページ情報の取得
    /// </summary>
    void GetMyPageInfo()
    {
        // The loading pop-up is hidden in OnSuccess.
        SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
        Network.ApiClient client = Network.NetworkUtil.GetClient();
        Network.IRequest req = client.MakeRequest("mypage", true);
        req.onSuccess = OnSuccess;
        StartCoroutine(req.Connect());
    }

    /// <summary>
    ///  マイページ情報の取得成功時、画面を更新する
    /// </summary>
    private void OnSuccess(System.Collections.IDictionary response)
    {
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
        Response.MyPage res = new Response.MyPage();
        res.Parse(response);

        // バナーの表示
        advController.InitBannerScroll(res.banners);

        // プレゼント冊数の更新
        presentButton.SetPresentNum((int)res.presentNum);

        // お知らせ情報の更新
        if (0 < res.information.Count)
        {
            infoLabel.text = res.information[0].message;
        }

        // ログインボーナスの処理
        if (0 < res.loginBonus.Count)
        {
            GameObject loginBonus = Resources.Load<GameObject>("Prefabs/Menu/LoginBonusWindow");
            loginBonusController = NGUITools.AddChild(GameObject.Find("NGUIRoot"), loginBonus).GetComponent<LoginBonusController>();
            loginBonusController.SetLoginBonus(res.loginBonus[0]);
            loginBonusController.Show();
        }
    }
}
