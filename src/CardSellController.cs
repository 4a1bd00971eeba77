/*
 * Reuses the card-list grid as a sell screen. Tapping a Normal icon adds its card to sellCardList.
 * At 10 cards the confirm window opens and the other Normal icons freeze as Fixed. SellButton
 * first shows an alert when any chosen card has a rarityId above 1; Sell then posts the chosen
 * user card ids to "card/sale". OnSell removes the sold cards from cardList, updates the player
 * status and header, and re-sorts. ExecuteSort is overridden to rebuild icon states from
 * sellCardList and the deck, so a selection survives re-sorting, and deck masks are turned off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Network;

public class CardSellController : CardListController {

    const int MAX_SELECT_CARD = 10;

    [SerializeField]
    private UIButton decisionButton;

	[SerializeField]
	private UILabel underExplanation;

	[SerializeField]
	private GoldLabel goldLabel;

	[SerializeField]
	private PopUpWindow confirmWindow;

    [SerializeField]
    private CardSellConfirmWindowController confirmWindowController;

    [SerializeField]
    private CardSellAlertController sellAlertControlller;

    [SerializeField]
    private UILabel cardSellLabel;

    //カード売却リスト
    private List<Card> sellCardList;

    /// <summary>
    /// sellCardList is created before base.Start because base.Start runs InitSort, which reaches
    /// this class's ExecuteSort, and that reads the list. The camera position is set first so
    /// SetCardBackGround's height shift is added to this value.
    /// </summary>
    void Start()
    {
        sellCardList = new List<Card>();
        confirmWindow.gameObject.SetActive(false);
		cardListCameraInitPosition = new Vector3(1020f, -233f, 0f);
        base.Start();
        decisionButton.isEnabled = false;
        ExecuteSort();
		UpdateUnderExplanationLabel();
    } 
    
    /// <summary>
    /// カードアイコンをタップした時の処理を行う
    /// </summary>
    public override void TapCardIcon(CardListIcon cardIcon)
    {
        // Only Normal and Sell icons react; the other states only refresh the label. Example:
        // tapping a 10th Normal card brings the count to 10, which opens the confirm window and
        // freezes the rest. Tapping a Sell icon while at 10 first unfreezes the Fixed icons, then
        // drops the count to 9.
        switch (cardIcon.state)
        {
            case IconState.Normal:

                cardIcon.Sell();
                AddSellCard(cardIcon.card);
                decisionButton.isEnabled = true;

                if (sellCardList.Count == MAX_SELECT_CARD)
                {
                    DecisionButton();
                    ExchangeNormalForFix();
                }
                break;

            case IconState.Sell:

                if (sellCardList.Count == MAX_SELECT_CARD)
                {
                    ExchangeFixForNormal();
                }
                cardIcon.Normal();
                RemoveSellCard(cardIcon.card);

                if (sellCardList.Count == 0)
                {
                    decisionButton.isEnabled = false;
                }
                break;
            default:
                break;
        }
		UpdateUnderExplanationLabel();
    }

    public override void ExecuteSort() 
    {
        Sort();

        // The deck list is read once per sort and reused for every icon.
        var deckCardList = PlayerStatus.GetDeckCardList().ToList();

        foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            Card childCard = cardIcon.card;

            // Priority, top first: already chosen for sale, used in a deck, selection full,
            // otherwise Normal. A deck card therefore shows InUse even when 10 cards are chosen.
            if (childCard == null)
            {
                cardIcon.NoIcon();
            }
            else
            {
                cardIcon.ShowLabel();

                // 売却リストにあるか、デッキに使われているかを判定する
                if (sellCardList.Contains(childCard))
                {
                    cardIcon.Sell();
                }
                else if (deckCardList.Contains(childCard))
                {
                    cardIcon.InUse();
                }
                else if (sellCardList.Count >= MAX_SELECT_CARD)
                {
                    cardIcon.Fixed();
                }
                else
                {
                    cardIcon.Normal();
                }
            }
        }

        // Unlike the base version, no deck masks are set here.
        AddInvisibleIcon();
        SetSortButtonLabel();
    } 

    private void AddSellCard(Card sellCard)
    {
        sellCardList.Add(sellCard);
    }

    /// <summary>
    /// Only changes the list when an equal card is present; List.Remove then drops the first match.
    /// </summary>
    private void RemoveSellCard(Card sellCard)
    {
        bool isFound = false;
        foreach (Card card in sellCardList)
        {
            if (card.Equals(sellCard))
            {
                isFound = true;
            }
        }

        if (isFound)
        {
            sellCardList.Remove(sellCard);
        }
    }

	private void UpdateUnderExplanationLabel()
	{
		// The hint label and the sell label trade visibility through alpha; the gold total shows
		// only while at least one card is chosen.
		if (sellCardList.Count > 0){
			underExplanation.alpha = 0f;
			cardSellLabel.alpha = 1f;
			goldLabel.Show(CalcPrice(sellCardList));
		}
		else{
			underExplanation.alpha = 1f;
			cardSellLabel.alpha = 0f;
			goldLabel.Hide();
		}
	}

    /// <summary>
    /// カードリストの売却価格の合計を計算するメソッド
    /// </summary>
    /// <param name="cardList">料金計算するリスト</param>
    /// <returns>売却価格の合計</returns>
    public static int CalcPrice(List<Card> cardList)
    {
        // Each card adds its master salePrice times its level, cast to int per card before
        // summing. For example, salePrice 150 at level 3 adds 450. An empty list gives 0.
        int goldSum = 0;

        foreach (Card card in cardList)
        {
            goldSum += (int)(JsonDataCollection<Master.Card>.Find(card.cardId).salePrice * card.level);
        }
        return goldSum;
    }

    /// <summary>
    /// カード売却決定ボタンの処理を行うメソッド
    /// </summary>
    public void DecisionButton()
    {
        confirmWindowController.InitForSell(sellCardList);
        confirmWindow.Show();
    }

    /// <summary>
    /// カード売却キャンセルボタンの処理を行うメソッド
    /// </summary>
    public void CancellButton()
    {
        // sellCardList is kept, so the re-sort restores the Sell and Fixed states the player
        // already had.
        confirmWindow.Hide();
        sellAlertControlller.Hide();

		UpdateUnderExplanationLabel();
		UpdatePossessionCardNum();

        ExecuteSort();
    }

    /// <summary>
    /// カード売却を完了させる
    /// </summary>
    public void SellButton()
    {
        //レアリティがRare以上のものを取得する
        List<Card> resultCardList = sellCardList.Where(x => x.rarityId > 1).Select(y => y).ToList();

        if (resultCardList.Count > 0)
        {
            sellAlertControlller.SetSellCard(resultCardList);
            sellAlertControlller.Show();
        }
        else
        {
            Sell();
        }
    }

    public void Sell()
    {
        // Fixed icons are unfrozen before the request is sent.
        ExchangeFixForNormal();
        ExecuteSell();
    }

    /// <summary>
    /// カード売却を完了する。
    /// </summary>
    private void ExecuteSell()
    {
        // The loading pop-up shown here is hidden in both OnSell and OnSellFail.
        SingletonMonoBehaviour<PopUpLoading>.Instance.Show();

        ApiClient client = NetworkUtil.GetClient();
        var param = new DefaultParam();
        // The request sends the chosen cards' userCardId values as one list under "useUserCardId".
        param.AddParam(new ListParam<long>("useUserCardId", sellCardList.Select(c => c.userCardId).ToList()));
        IRequest request = client.MakeRequest("card/sale", param, true);

        request.onSuccess = OnSell;
        request.onFail = OnSellFail;

        StartCoroutine(request.Connect());
    }

	private void OnSell(System.Collections.IDictionary response)
	{
	    System.Collections.IDictionary saleResult = (System.Collections.IDictionary) response["saleResult"];
	    
		// Sold cards are removed from the list the grid reads, so the re-sort below no longer
		// shows them.
		foreach (Card card in sellCardList)
        {
           cardList.Remove(card);
        }
        
        PlayerStatus.UpdateByJson((System.Collections.IDictionary)saleResult["userStatus"]);
        SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();
        confirmWindowController.InitForFinishSell();
        // sellCardList is cleared before the sort, so a full list sold leaves no icon frozen.
        sellCardList = new List<Card>();
        ExecuteSort();
		
        decisionButton.isEnabled = false;
        
        sellAlertControlller.Hide();
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
	}
    
    /// <summary>
    /// On failure the selection and the icon states stay as they were; only the alert and the
    /// loading pop-up close.
    /// </summary>
    private void OnSellFail()
    {
        sellAlertControlller.Hide();
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }

    /// <summary>
    /// A no-op, so the sell screen never shows deck masks, including from calls made by the base
    /// class.
    /// </summary>
    public override void SetDeckMask()
    {
        return;
    }
}
