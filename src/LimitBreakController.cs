/*
 * Runs limit break as states: choose a base card, confirm, choose a material with the same card
 * id, confirm, send the request and show the result. TapCardIcon acts according to currentState,
 * DecisionIcon fills and opens the confirmation window, and SelectMaterialButton and CancenButton
 * move between states from that window. ExecuteSort filters the page for the current state and
 * repaints the icons. OnLimitBreak updates the base card from the response, removes the material
 * from the list and switches to the result state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LimitBreakController : CardListController {
  [SerializeField] private UIButton decisionButton;
  [SerializeField] private UILabel underExplanation;
  [SerializeField] private LimitBreakConfirmWindowController confirmWindowController;
  [SerializeField] private PopUpWindow confirmWindow;
  [SerializeField] private UILabel stateExplainLabel;
  [SerializeField] private GoldLabel goldLabel;

  enum State{
    SelectBase = 0,
    SelectMaterial = 1,
    ShowConfirmWindow = 2,
    ShowLimitbreakResult = 3
  }

  private State currentState;
  private Card materialCard;
  private const int CANT_LIMIT_BREAK_RARE = 5;
  public Card baseCard;

	void Start () {
    confirmWindow.gameObject.SetActive(false);

    //HACK 限界突破画面ではカードリストの位置を真ん中に寄せる
    cardListCameraInitPosition = new Vector3(1020.0f, -233.0f, 0.0f);
    base.Start();
    currentState = State.SelectBase;
    decisionButton.isEnabled = false;
    UpdateUnderExplanationLabel();
    stateExplainLabel.text = "限界突破ベースカード選択";
    goldLabel.Hide();
    ExecuteSort();
	}

  public override void TapCardIcon(CardListIcon cardIcon) {
    if (currentState == State.SelectBase) {
      SelectBaseCard (cardIcon);
    }
    else if (currentState == State.SelectMaterial) {
      SelectMaterialCard (cardIcon);
    }
  }

  private void SelectBaseCard (CardListIcon cardIcon) {
    // Only Normal and Base icons react; tapping the base again deselects it.
    switch (cardIcon.state) {
    case IconState.Normal:
      if (baseCard != null) {
        ExchangeBaseForNormal();
      }
      baseCard = cardIcon.card;
      decisionButton.isEnabled = true;
      cardIcon.Base ();
      break;
    case IconState.Base:
      baseCard = null;
      decisionButton.isEnabled = false;
      cardIcon.Normal();
      break;
    default:
      break;
    }
  }
  
  private void SelectMaterialCard (CardListIcon cardIcon) {
    switch (cardIcon.state) {
    case IconState.Normal:
      UpdateUnderExplanationLabel();
      decisionButton.isEnabled = true;
      materialCard = cardIcon.card;
      cardIcon.Material();
      ExchangeNormalForFix();
      // Cost is (rank + 1) * 10000; if it exceeds the player's money an alert shows and the button
      // stays off.
      if (CalcUseMoney() > PlayerStatus.money) {
        SingletonMonoBehaviour<AlertPanel>.Instance.Show("強化費用が足りません", 1.5f);
        decisionButton.isEnabled = false;
      }
      else {
        decisionButton.isEnabled = true;
      }
      break;
    case IconState.Material:
      materialCard = null;
      decisionButton.isEnabled = false;
      UpdateUnderExplanationLabel();
      cardIcon.Normal();
      ExchangeFixForNormal();
      break;
    default :
      break;
    }
  }

  public override void ExecuteSort () {
    List<Card> pageCard = GetPageCard();

    // HACK 限界突破ベース選択時、カードが一枚も表示されない場合は、エラーの表示
    if (currentState == State.SelectBase) {
      // Base candidates are cards with useType 0, rank below 4, and at least one other copy of the
      // same cardId on the page; a single copy is dropped.
      pageCard = GetDuplicationCards(pageCard);

      if (pageCard.Count == 0) {
        SingletonMonoBehaviour<AlertPanel>.Instance.Show("限界突破出来るカードが有りません", 1.0f);
      }
    }
    if (currentState == State.SelectMaterial) {
      // Material candidates share the base's cardId with rank below 4; the base itself stays in
      // the list and is painted as base.
      pageCard = GetParticularCard(pageCard, this.baseCard.cardId);
    }

    int index = 0;
    // Icons are repainted only if the grid has enough children for the filtered list; otherwise
    // they keep their old content.
    if (cardGrid.transform.childCount >= pageCard.Count) { 
      foreach (Transform cardIcon in cardGrid.transform) {
        CardListIcon icon = cardIcon.GetComponent<CardListIcon> ();
        if (index < pageCard.Count) {
          icon.SetCard (pageCard [index]);
          if (this.baseCard != null && this.baseCard.Equals (pageCard [index])) {
            icon.Base ();
          } else if (this.materialCard != null && this.materialCard.Equals (pageCard [index])) {
            icon.Material ();
          } else {
            icon.Normal ();
          }
          icon.ShowLabel();
        } else {
          icon.NoIcon ();
        }
        index++;
      }
    }

    if (currentState == State.SelectMaterial) {
      CheckInUseCard ();
    }

    AddInvisibleIcon();
    SetSortButtonLabel();
    SetDeckMask();
    InactiveMaxLimitBreakCard ();
  }

  /*
   * 引数パラメータのカードと等しいカードを返す
   */
  private List<Card> GetParticularCard (List<Card> cardList, long cardId) {
    return cardList.Where (x => x.cardId == cardId && x.rank < 4 ).ToList ();
  }

  /*
   * 同じ種類のカードが複数あるカードを抜き出す
   */
  private List<Card> GetDuplicationCards (List<Card> cardList) {
    // SelectMany flattens the groups back, so copies of the same card id end up next to each
    // other.
    return cardList
      .Where (w => (w.master.useType == 0 && w.rank < 4))
      .GroupBy (x => x.cardId)
      .Where (y => y.Count () > 1)
      .SelectMany (z => z)
      .ToList ();
  }
	public void DecisionIcon () {
    if (currentState == State.SelectBase) {
      this.confirmWindowController.InitForSelectBase (baseCard);
    } 
    else if (currentState == State.SelectMaterial) {
      this.confirmWindowController.InitForSelectMaterial (materialCard);
    }
    confirmWindow.Show ();
  }

  private void UpdateUnderExplanationLabel() {
    if (currentState == State.SelectBase) {
      underExplanation.alpha = 1.0f;
      underExplanation.text = "選択したカードを限界突破します";
      goldLabel.Hide();
    }
    else if (currentState == State.SelectMaterial) {
      underExplanation.alpha = 0.0f;
      goldLabel.Show(CalcUseMoney());
    }
  }

  public int CalcUseMoney(){
    // Rank 0 costs 10000, rank 2 costs 30000.
    return ((int)baseCard.rank + 1) * 10000;
  }
  
  public void SelectMaterialButton() {
    // Coming from the result screen, this continues with the same base card for another round.
    if (currentState == State.ShowLimitbreakResult) {
      ExchangeFixForNormal();
    }
    confirmWindow.Hide();
    if (this.materialCard == null) {
      decisionButton.isEnabled = false;
    }
    stateExplainLabel.text = "限界突破素材選択";
    currentState = State.SelectMaterial;
    InitCardListCameraPosition();
    ExecuteSort ();
  }

  public void CancenButton () {
    if (currentState == State.ShowLimitbreakResult) {
      currentState = State.SelectBase;
      // The next round picks its base again: the last one may have no copy left or be at rank 4.
      baseCard = null;
      decisionButton.isEnabled = false;
      stateExplainLabel.text = "限界突破ベースカード選択";
      ExchangeFixForNormal();
      ExecuteSort ();
      UpdateUnderExplanationLabel();
    }
    confirmWindow.Hide();
    UpdatePossessionCardNum();
  }

  public IEnumerator InitResultWindow () {
    // Fills the result panel half a second after the response, while the effect scene loads.
    yield return new WaitForSeconds(.5f);
    this.confirmWindowController.InitForShowResult(baseCard);
  }

  public void LimitBreak () {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
    client = Network.NetworkUtil.GetClient();
    Network.DefaultParam param = new Network.DefaultParam();
    param.AddParam(new Network.StringParam<long>("baseUserCardId", baseCard.userCardId));
    param.AddParam(new Network.StringParam<long>("useUserCardId", materialCard.userCardId));
    Network.IRequest request = client.MakeRequest("card/overlimit", param, true);
    request.onSuccess = this.OnLimitBreak;
    request.onFail = this.OnLimitBreakFail;
    StartCoroutine(request.Connect());
  }

  private void OnLimitBreakFail () {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  private void OnLimitBreak (System.Collections.IDictionary response) {
    currentState = State.ShowLimitbreakResult;
    var overlimitResult = (System.Collections.IDictionary)response ["overlimitResult"];
    var cardDic = (System.Collections.IDictionary)overlimitResult ["userCard"];
    // The base card is updated in place, so the same object in cardList shows the new rank.
    baseCard.Parse (cardDic);
    PlayerStatus.UpdateByJson((System.Collections.IDictionary)overlimitResult["userStatus"]);
    SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();
    // The consumed material leaves the list before the repaint below.
    cardList.Remove(materialCard);
    Application.LoadLevelAdditive("limitBreakEffect");
    StartCoroutine(InitResultWindow());
    ExecuteSort ();
    this.materialCard = null;
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  private void InactiveMaxLimitBreakCard () {
    // Only base selection marks fully broken cards as fixed.
    if (currentState != State.SelectBase) {
      return;
    }

    foreach (Transform cardIcon in cardGrid.transform) {
      CardListIcon icon = cardIcon.GetComponent<CardListIcon>();
      if (icon.card != null && icon.card.rank == CANT_LIMIT_BREAK_RARE) {
        icon.Fixed();
      }
    }
  }
}
