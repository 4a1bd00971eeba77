/*
 * Shows the player's cards as a scrollable grid of ready-made icons and places each card by child
 * position. Awake connects scene objects and the back button. Start then sizes the grid, stretches
 * the backgrounds to the screen height, fills the icons and sorts them. Sorting has two phases.
 * GetPageCard and Sort filter and order the cards using SortSetting and give each icon a card or
 * null. ExecuteSort then sets each icon's look from that card, hides the last icon and reapplies
 * the deck mask. Subclasses override InitSort, ExecuteSort, SetDeckMask and the tap handlers to
 * reuse the grid on other screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Network;

public class CardListController : MonoBehaviour {

	[SerializeField]
	protected GameObject cardGrid;

	[SerializeField]
	protected GameObject cardIcon;

	[SerializeField]
	protected UILabel posessionCardNum;

	[SerializeField]
	protected GameObject cardListBGTop;

	[SerializeField]
	protected GameObject cardListBGCenter;

    [SerializeField]
    protected UIRootScale uiRootScale;

    [SerializeField]
    protected UISprite dragCameraSprite;

	[SerializeField]
	protected SortWindowController sortWindow;

	[SerializeField]
	protected UISprite scrollBarSprite;

	[SerializeField]
	protected GameObject topLeftBG;

	[SerializeField]
	protected GameObject bottomRightBG;

	[SerializeField]
	protected UILabel sortButtonLabel;

	//カードリスト
	protected IList<Card> cardList;

	protected GameObject cardListCamera;

	/// <summary>
	/// Local position the list camera returns to after a sort. SetCardBackGround later moves it
	/// down by half the extra screen height. A subclass can replace it before Start runs so that
	/// its own value also gets this shift.
	/// </summary>
	protected Vector3 cardListCameraInitPosition = new Vector3(1020f, -286f);

	protected ApiClient client;

	/// <summary>
	/// Awake runs before Start, so the grid, the camera and the back-button handler exist before
	/// Start fills any icon. The handler added here is the one RemoveCurrentPage removes again.
	/// </summary>
	void Awake()
	{
		GameObject.Find("CardIconGridController").GetComponent<CardIconHolder>().ActiveCardIconCamera();

		cardListCamera = GameObject.Find("CardListCamera").gameObject;
		cardGrid = GameObject.Find("CardListRoot").transform.FindChild("Grid").gameObject;

		GameObject backButton = GameObject.Find("BackButton");
		EventDelegate.Add(backButton.GetComponent<UIButton>().onClick, this.RemoveCurrentPage);
	}

	public void Start()
	{	
		// Every later filter and sort reads cards only through this field, so it has to be set
		// before SetCardInfo and InitSort.
		cardList = PlayerStatus.cardList;

        // Sizes the grid one past the larger of the card limit and the card count. For example, a
        // limit of 100 with 103 cards gives 104 icons: every card has an icon and one spare is
        // left for AddInvisibleIcon to hide.
        FindObjectOfType<CardIconHolder>().AdjustIconNum(Mathf.Max(PlayerStatus.maxCardNum, PlayerStatus.cardList.Count) + 1);
        // Has to run before InitCardListCameraPosition, because it changes the stored camera
        // position that call applies.
        SetCardBackGround();
        SetCardInfo();
		UpdatePossessionCardNum();
		InitCardListCameraPosition();
		InitScrollBar();
        AddInvisibleIcon();
        SetSortButtonLabel();
        SetDeckMask();
        InitSort();
	}

	/// <summary>
	/// カード所持数の更新処理
	/// </summary>
	public void UpdatePossessionCardNum()
	{
		// The count label is optional; screens without one skip the text update.
		if(posessionCardNum != null)
			posessionCardNum.text = cardList.Count + "枚所持　最大" + PlayerStatus.maxCardNum;
	}

    /// <summary>
    /// ソート初期化メソッド
    /// </summary>
    public virtual void InitSort()
    {
        ExecuteSort();
    }

    /// <summary>
    /// カードリストカメラをソート完了時の座標に戻す
    /// </summary>
    public void InitCardListCameraPosition()
    {
        // Applies the stored position, which already includes the height shift added by
        // SetCardBackGround.
        cardListCamera.transform.localPosition = cardListCameraInitPosition;
    }

	protected void InitScrollBar()
	{
		UIScrollBar scrollBar = FindObjectOfType<UIScrollBar>() ;
		CustomUIDraggableCamera customUIDraggableCamera = FindObjectOfType<CustomUIDraggableCamera>();
		
		// Connects the scroll bar and the draggable camera in both directions: the camera is set
		// up with the bar, and each change of the bar scrolls the camera through ScrollCard.
		customUIDraggableCamera.InitScrollBar(scrollBar);
		
		EventDelegate.Add(scrollBar.onChange, customUIDraggableCamera.ScrollCard) ;
	}

    /// <summary>
    /// カードリストの背景の調整を行う
    /// </summary>
    protected virtual void SetCardBackGround()
    {
    	// Worked example: a height of 1136 gives heightDiff 176 and half 88. The top frame rises
    	// 176, the centre background rises 88 and grows 176 taller, and the camera later drops 88.
    	// An odd difference such as 175 halves to 87 by integer division. A screen shorter than
    	// 960 gives negative values, so the pieces shrink and move the other way.
    	int heightDiff = uiRootScale.Height - 960;
    	int heightDiffHalf = heightDiff / 2;

		//後からまた使うために取得しておく
    	var bgCenter = cardListBGCenter.GetComponent<UISprite>();
		var scrollBarBg = dragCameraSprite.GetComponent<UISprite>();

    	//4:7の壁紙に近づけるために、上下をずらす
    	cardListBGTop.transform.localPosition += Vector3.up * heightDiff; //ソート枠を上にずらす
    	cardListBGCenter.transform.localPosition += Vector3.up * heightDiffHalf;//背景の上半分を上にずらす
    	bgCenter.height += heightDiff;//背景の下半分を下に伸ばす
    	
    	dragCameraSprite.transform.localPosition += Vector3.up * heightDiffHalf;
    	scrollBarBg.height += heightDiff;//下半分の背景に伸ばして、アイコンの間隔をそのままズラす
    	
    	scrollBarSprite.height += heightDiff;//正規の背景の高さになるように縦に伸ばして、両端にピッタリ合わせる
    	scrollBarSprite.gameObject.transform.localPosition += Vector3.up * heightDiffHalf;//正規の背景の真ん中にに移動させる
    	
        // Binds the drag-area sprite to the list camera's draggable component, so dragging on the
        // sprite scrolls the list.
        CustomUIDraggableCamera customUIDraggableCamera = cardListCamera.gameObject.GetComponent<CustomUIDraggableCamera>();
    	dragCameraSprite.GetComponent<UIDragCamera>().draggableCamera = customUIDraggableCamera;
    	
    	// The viewport limits the list camera to the area between the topLeftBG and bottomRightBG
    	// corners, measured through BGCamera.
    	UIViewport viewPort = cardListCamera.GetComponent<UIViewport>();
    	viewPort.sourceCamera = GameObject.Find("BGCamera").GetComponent<Camera>();
    	viewPort.topLeft = topLeftBG.transform;
    	viewPort.bottomRight = bottomRightBG.transform;
    	
		//上半分を上にずらしたので、カメラも下にずらす
    	cardListCameraInitPosition += Vector3.down * heightDiffHalf;
	}

    public void SetCardInfo()
    {
        // Gives the nth card of the filtered, ordered list to the nth grid child. Children past
        // the end become empty icons. Every icon gets the draggable camera, so a drag that starts
        // on an icon still scrolls the list.
        List<Card> pageCardList = GetPageCard();

        int pageCardListNum = pageCardList.Count;
        
        int index = 0;

        UIDraggableCamera draggableCamera = FindObjectOfType<UIDraggableCamera>();

        foreach(Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if(index < pageCardListNum)
            {
                //カード情報がある場合は通常アイコンにカード情報を表示する
                cardIcon.SetCard(pageCardList[index]);
                cardIcon.Normal();
            }
            else
            {   //カード情報がない場合は+アイコンにする
                cardIcon.NoIcon();
            }
            cardIcon.SetDraggableCamera(draggableCamera);
            index++;
        }
    }

	/// <summary>
	/// The base screen opens card details; subclasses override this to select, sell and so on.
	/// </summary>
	public virtual void TapCardIcon(CardListIcon cardIcon)
    {
        cardIcon.ShowCardDetail();
    }

	public virtual void TapDeckCardIcon(DeckCardIcon cardIcon)
	{

	}
	
	/// <summary>
	/// 現在のページを削除するメソッド
	/// </summary>
	public virtual void RemoveCurrentPage()
	{
		// Masks are cleared and the back-button handler added in Awake is removed before the page
		// is torn down, so a later back press does not reach this controller.
		DisableDeckMask();
		
		GameObject backButton = GameObject.Find("BackButton");
        EventDelegate.Remove(backButton.GetComponent<UIButton>().onClick, this.RemoveCurrentPage);
		FindObjectOfType<CardMenuController>().RemoveCardPage();
	}

	/// <summary>
	/// 表示ページ分のカード情報を取得する
	/// </summary>
	/// <returns>取得したカード情報のリスト</returns>
	public List<Card> GetPageCard()
	{
		// Builds the list in steps. Deleted cards are dropped, then the attribute filter applies
		// when the setting is above 0. The cards are then ordered by the Card property named in
		// SortSetting.GetStatus, then by rarityId from high to low, then by cardId from low to
		// high. For example, two cards with the same sort value and rarities 3 and 1 come out 3
		// first; with equal rarity, the lower cardId comes first. The query is lazy and only runs
		// in the foreach below.
		List<Card> resultCardList = new List<Card>();

        //削除フラグが立っているカードを排除して表示
        IEnumerable<Card> query = cardList.Where(x => !x.deleted);

        // 属性での絞込みを行う(0の場合は全属性表示とする)
        if (SortSetting.GetElement() > 0)
        { 
            // GetElement is read again for each card when the query runs, not once here.
            query = query.Where(x => x.attribute == SortSetting.GetElement()); 
        }

        // ソートする項目をリフレクションを用いて取得する
        string target = SortSetting.GetStatus();
        // Type.GetProperty matches public properties by exact, case-sensitive name; a field or a
        // differently cased name is not found.
        PropertyInfo sortProperty = typeof(Card).GetProperty(target);

        if (sortProperty == null)
        {
            // Only logged; a null sortProperty makes the sort below throw when the query is
            // enumerated.
            Debug.LogError("不正なソート対象が送られてきました:" + target);
        }

        // 優先度2となる項目をリフレクションを用いて取得する(レアリティ降順)
        PropertyInfo rarityProperty = typeof(Card).GetProperty("rarityId");

        // 優先度3となる項目をリフレクションを用いて取得する(カードID昇順)
        PropertyInfo cardIdProperty = typeof(Card).GetProperty("cardId");

		// Only the value 1 means ascending; any other value sorts from high to low.
		if (SortSetting.IsAscending() == 1)
        {
            // Reflection returns the keys as object, so they are compared through the default
            // comparer, which needs the property type to implement IComparable.
            query = query.OrderBy(x => sortProperty.GetValue(x, null)).ThenByDescending(y => rarityProperty.GetValue(y, null)).ThenBy(z => cardIdProperty.GetValue(z, null));
        }
        else
        {
            query = query.OrderByDescending(x => sortProperty.GetValue(x, null)).ThenByDescending(y => rarityProperty.GetValue(y, null)).ThenBy(z => cardIdProperty.GetValue(z, null));
        }

        foreach (Card card in query)
        {
            resultCardList.Add(card);
        }

		return resultCardList;
	}

	/// <summary>
	/// Opens the sort window; closing it calls back into ExecuteSort.
	/// </summary>
	public void SortButton()
    {
        sortWindow.InitSortWindow();
    }

    /// <summary>
    /// Rebuilds the icons after Sort has set their cards. An icon whose card is null becomes empty;
    /// otherwise it is set Normal and its label is shown. Last come the hidden spare icon, the
    /// button label and the deck masks.
    /// </summary>
    public virtual void ExecuteSort()
    {
        Sort();

        foreach(Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if(cardIcon.card == null)
            {
                cardIcon.NoIcon();
            }
            else
            {
                cardIcon.Normal();
                cardIcon.ShowLabel();
            }
        }

        AddInvisibleIcon();
        SetSortButtonLabel();
        SetDeckMask();
    }

    public virtual void Sort()
    {
        // Only gives out cards, by child index, and does not change icon states. Children past the
        // list get a null card, which ExecuteSort reads to make them empty.
        List<Card> resultCardList = GetPageCard();

        int index = 0;

        foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if (index < resultCardList.Count)
            {
                //カード情報がある場合は通常アイコンにカード情報を表示する
                cardIcon.SetCard(resultCardList[index]);
            }
            else
            {   //カード情報がない場合はカード情報を更新しない
                cardIcon.card = null;
            }
            index++;
        }
    }

    /// <summary>
    /// 見えないカードアイコンを追加するメソッド
    /// </summary>
    public void AddInvisibleIcon()
    {
        // Hides the last child, the extra icon added by the +1 in Start.
        CardListIcon cardListIcon = cardGrid.transform.GetChild(cardGrid.transform.childCount - 1).GetComponent<CardListIcon>();
        cardListIcon.InvisibleIcon();
    }

    /// <summary>
    /// ノーマルアイコンを固定アイコンに変更する
    /// </summary>
    public void ExchangeNormalForFix()
    {
        // Freezes every Normal icon, for example when a selection limit is reached. Icons in other
        // states, such as Sell or InUse, are left alone, and ExchangeFixForNormal undoes exactly
        // this change.
        foreach (Transform child in cardGrid.transform)
        {
			CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if (cardIcon.state == IconState.Normal)
            {
                cardIcon.Fixed();
            }
        }
    }

    /// <summary>
    /// 固定アイコンをノーマルアイコンに変更する
    /// </summary>
    public void ExchangeFixForNormal()
    {
        foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if (cardIcon.state == IconState.Fixed)
            {
                cardIcon.Normal();
            }
        }
    }

    /// <summary>
    /// ベースアイコンをノーマルアイコンに変更する
    /// </summary>
    public void ExchangeBaseForNormal()
    {
        // Returns only icons in the Base state to Normal.
        foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if (cardIcon.state == IconState.Base)
            {
                cardIcon.Normal();
            }
        }
    }

    /// <summary>
    /// Marks only Normal icons whose card is in the deck; icons in other states keep theirs. List
    /// membership uses Card's equality.
    /// </summary>
    public void CheckInUseCard()
    {
        IList<Card> deckCardList = PlayerStatus.GetDeckCardList();

        foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if (deckCardList.Contains(cardIcon.card) && cardIcon.state == IconState.Normal)
            {
                cardIcon.InUse();
            }
        }
    }

    /// <summary>
    /// デッキマスクを設定するメソッド
    /// </summary>
    public virtual void SetDeckMask()
    {
        // Reads the deck list again on each call and shows or hides the mask on every icon, so
        // masks follow the cards after each re-sort.
        IList<Card> deckCardList = PlayerStatus.GetDeckCardList();

        foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();

            if (deckCardList.Contains(cardIcon.card))
            {
                cardIcon.ShowDeckMask();
            }
            else
            {
                cardIcon.HideDeckMask();
            }
        }
    }

    /// <summary>
    /// 全てのデッキマスクを消すメソッド
    /// </summary>
    public void DisableDeckMask()
    {
		// Hides the mask on all icons, whatever their card.
		foreach (Transform child in cardGrid.transform)
        {
            CardListIcon cardIcon = child.GetComponent<CardListIcon>();
            cardIcon.HideDeckMask();
        }
	}

    /// <summary>
    /// ソートボタンのラベルを設定するメソッド
    /// </summary>
    protected void SetSortButtonLabel()
    {
        // The label text comes from SortSetting, which SortWindowController sets when a sort
        // target is picked.
        sortButtonLabel.text = SortSetting.GetButtonLabel();
    }
}
