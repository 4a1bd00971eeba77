/*
 * Runs the gacha page. Opening it fades the page in, refreshes the stone and friend-point labels,
 * sizes the scroll view and asks the server for the gacha list. The reply is parsed into
 * gachaList, which the four draw buttons later search by gachaId (1 single stone, 2 multi stone, 3
 * single friend, 4 multi friend) before opening the confirm window. The same reply sets the two
 * static first-draw flags and feeds the recommended-card banners. After a draw, ShowResultWindow
 * picks the single or multi result window from the GachaKind and refreshes labels and buttons from
 * PlayerStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using System.Linq;

public class GachaPageController : SubMenuController
{
    [SerializeField]
    private GameObject GachaPage;

    [SerializeField]
    private UIScrollView partsScrollView = null;

    [SerializeField]
    private UILabel stoneNumLabel = null;

    [SerializeField]
    private UILabel friendPointLabel = null;

    [SerializeField]
    private Gacha.ConfirmWindow confirmWindow = null;

    [SerializeField]
    private CastGachaController castController = null;

    [SerializeField]
    private Gacha.SingleResultWindow singleResultWindow = null;

    [SerializeField]
    private MultiResultWindow multiResultWindow = null;

    [SerializeField]
    private MultiFriendGachaButton multiFriendButton = null;

    [SerializeField]
    private UISprite scrollSprite = null;

    [SerializeField]
    private GachaRecommendImageController recommendImageController;

    [SerializeField]
    private EvaStoneGacha evaStoneGacha = null;

    /// <summary>
    /// Null until the first gacha/list reply arrives; each reply replaces it with a new list.
    /// </summary>
    private List<Response.Gacha> gachaList;

    /// <summary>
    /// Set from the isFirst flag of gachaId 2 and of gachaId 1 in each list reply; being static,
    /// every reader sees the value from the latest reply.
    /// </summary>
    public static bool isFirstMultiEvaStoneGacha;
    public static bool isFirstSingleEvaStoneGacha;

	public override void Show()
    {
        page = GachaPage;
        ActivePage();

        InitPartsPosition();
        UpdateUserData();

        // ガチャページを出す
        GachaPage.GetComponent<TweenAlpha>().PlayForward();
        // The request is asynchronous: gachaList, the first-draw flags and the banners are only
        // filled once OnGachaInformation runs.
        GetGachaInformation();
        multiFriendButton.UpdateButton(PlayerStatus.friendPoint);
        InitScrollView();
	}

    public override void Hide()
    {
        GachaPage.GetComponent<TweenAlpha>().PlayReverse();
        // Deactivation is delayed 0.3 s so the reverse alpha tween can play before the page is
        // switched off.
        Invoke("InactivePage", 0.3f);
        recommendImageController.ResetScrollView();
    }

    private void InitScrollView()
    {
        var panel = partsScrollView.GetComponent<UIPanel>();
        var rootScale = GameObject.Find("NGUIRoot").GetComponent<UIRootScale>();
        int width = rootScale.Width;
        int height = rootScale.Height;

        // The panel and its backing sprite take the full root width and the root height less 390;
        // a root height of 1136 leaves 746.
        panel.SetRect(0, 0, width, height - 390);
        scrollSprite.SetRect(0, 0, width, height - 390);
        scrollSprite.gameObject.transform.localPosition = Vector3.zero;
        partsScrollView.ResetPosition();
    }

    private void InitPartsPosition()
    {
        partsScrollView.ResetPosition();
    }

    private void UpdateUserData()
    {
        stoneNumLabel.text = string.Format("{0} 個", PlayerStatus.stone);
        friendPointLabel.text = string.Format("{0} FP", PlayerStatus.friendPoint);
    }

    public void SingleEvaStoneGachaButton()
    {
        // First throws InvalidOperationException when gachaList has no entry with this id, so a
        // list reply must already have filled gachaList.
        var singleEvaStoneGacha = gachaList.Where(x => x.gachaId == 1).First();
        confirmWindow.Show(GachaKind.SingleEvaStone, singleEvaStoneGacha);
    }

    public void MultiEvaStoneGachaButton()
    {
        var multiEvaStoneGacha = gachaList.Where(x => x.gachaId == 2).First();
        confirmWindow.Show(GachaKind.MultiEvaStone, multiEvaStoneGacha);
    }

    public void SingleFriendGachaButton()
    {
        var singleFriendGacha = gachaList.Where(x => x.gachaId == 3).First();
        confirmWindow.Show(GachaKind.SingleFriend, singleFriendGacha);
    }

    public void MultiFriendGachaButton()
    {
        var multiFriendGacha = gachaList.Where(x => x.gachaId == 4).First();
        confirmWindow.Show(GachaKind.MultiFriend, multiFriendGacha);
    }

    private void GetGachaInformation()
    {
        ApiClient client = NetworkUtil.GetClient();
        IRequest request = client.MakeRequest("gacha/list", true);
        request.onSuccess = OnGachaInformation;
        request.onFail = OnFailGachaInformation;
        StartCoroutine(request.Connect());
        // The loading pop-up is hidden by both the success and the failure callback.
        PopUpLoading.Instance.Show();
    }

    private void OnGachaInformation(IDictionary response)
    {
        gachaList = new List<Response.Gacha>();
        var gachaMain = (IDictionary)response["gachaMain"];
        var gachaListResponse = (IList)gachaMain["gachaList"];
        foreach (IDictionary gacha in gachaListResponse) {
            var responseGacha = new Response.Gacha();
            responseGacha.Parse(gacha);
            gachaList.Add(responseGacha);
        }

        // First requires the reply to contain gachaId 2, and gachaId 1 below; otherwise it throws
        // before the rest of this method runs.
        isFirstMultiEvaStoneGacha = gachaList
            .Where(x => x.gachaId == 2)
            .Select(y => y.isFirst)
            .First();

        isFirstSingleEvaStoneGacha = gachaList
            .Where(x => x.gachaId == 1)
            .Select(y => y.isFirst)
            .First();

        evaStoneGacha.InitButton();

        // Only the single stone gacha's recommended cards are used. SelectMany flattens its
        // recommendCards into one list, whose imagePath values become the banner list in the same
        // order.
        var recommendCards = gachaList
            .Where(x => x.gachaId == 1)
            .SelectMany(y => y.recommendCards)
            .ToList();

        var imgPathList = recommendCards
            .Select(x => x.imagePath)
            .ToList();

        recommendImageController.InitGachaScroll(imgPathList);

        PopUpLoading.Instance.Hide();
    }

    private void OnFailGachaInformation()
    {
        // On failure gachaList keeps its previous value, so the draw buttons keep using the last
        // successful list.
        PopUpLoading.Instance.Hide();
    }

    public void ShowResultWindow(GachaKind kind)
    {
        FindObjectOfType<FooterButtonController>().UpdateGachaAlert();
        confirmWindow.Hide();
        // The drawn cards come from CastGachaController's static list; the single kinds show only
        // element 0.
        var cardList = CastGachaController.getCardList;

        switch (kind) {
        case GachaKind.SingleEvaStone:
            singleResultWindow.SetCard(cardList[0]);
            singleResultWindow.Show();
            singleResultWindow.SetEvaStoneGachaButton();
            break;
        case GachaKind.MultiEvaStone:
            multiResultWindow.SetCards(cardList);
            multiResultWindow.Show();
            multiResultWindow.SetEvaStoneGachaButton();
            break;
        case GachaKind.SingleFriend:
            singleResultWindow.SetCard(cardList[0]);
            singleResultWindow.Show();
            singleResultWindow.SetFriendGachaButton();
            break;
        case GachaKind.MultiFriend:
            multiResultWindow.SetCards(cardList);
            multiResultWindow.Show();
            multiResultWindow.SetFriendGachaButton();
            break;
        }

        // Refreshed after the result window opens, so the friend-point button, labels and stone
        // buttons reflect PlayerStatus as it stands after the draw.
        multiFriendButton.UpdateButton(PlayerStatus.friendPoint);
        UpdateUserData();
        evaStoneGacha.InitButton();
    }

    public void HideResultWindow()
    {
        // Both windows are hidden regardless of which one was shown.
        singleResultWindow.Hide();
        multiResultWindow.Hide();
    }
}
