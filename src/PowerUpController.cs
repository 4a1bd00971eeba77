/*
 * Runs the card power-up screen as a card-list controller whose currentState (base selection,
 * material selection or result) decides how taps, decision, cancel and sorting are handled. Each
 * of these goes to a PowerUp strategy chosen in Start, the tutorial variant when tutorialId is 3,
 * which reads and changes the baseCard and materialCardList held here. The controller computes
 * experience and gold cost and sends the composition request. On success it updates the base card
 * and player status, drops the materials from the owned list and loads the effect scene, which
 * later fills the result window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PowerUpController : CardListController
{

	private const int MAX_MATERIAL_CARD_NUM = 10;

	[SerializeField]
	public UIButton decisionButton;
	[SerializeField]
	public PopUpWindow confirmWindow;
	[SerializeField]
	public PowerUpConfirmWindowController confirmWindowController;
	[SerializeField]
	private UILabel getEXP;
	[SerializeField]
	private UILabel useGold;
	[SerializeField]
	public PowerUpAlertController alertController;

	[SerializeField]
	private GameObject messageWindowPrefab;
	public PowerUpFooterInfo footerInfo;

	public GameObject basePointer;
	public GameObject materialPointer;
	public GameObject decisionPointer;

	public Card baseCard;
	public List<Card> materialCardList;

	private PowerUp powerUp;

	public PowerUpState currentState;

	private Puzzle.MessageWindow _messageWindow;

	/// <summary>
	/// Finds the first child of MessageWindowPanel on first use and caches it, so the panel must
	/// exist in the scene by then.
	/// </summary>
	private Puzzle.MessageWindow messageWindow {
		get {
			if (_messageWindow == null) {
				_messageWindow = GameObject.Find ("MessageWindowPanel").transform.GetChild(0).GetComponent<Puzzle.MessageWindow> ();
			}
			return _messageWindow;
		}
	}


	public void ShowMessage (string message, int yPos) {
		// Closing first lets a new message replace one that is already open; yPos becomes the
		// window's Footer.relativeY.
		messageWindow.Close();
		messageWindow.SetText (message);
		messageWindow.GetComponent<Footer>().relativeY = yPos;
		messageWindow.Open ();
		messageWindow.OpenMessage ();
	}

	public void SetMessageWindowTexture (int id) {
		messageWindow.SetTextureId (id);
	}

	public void HideMessage () {
		messageWindow.Close ();
	}

	void Start ()
	{
		// powerUp is created first because sorting and every tap or button handler delegate to it.
		if (PlayerStatus.tutorialId == 3) {
			powerUp = new PowerUpTutorial();
		}
		else {
			powerUp = new PowerUp();
		}
		powerUp.SetController(this);
		powerUp.Init();

		confirmWindow.gameObject.SetActive (false);
		cardListCameraInitPosition = new Vector3 (1020, -233, 0);


		// The material list must exist before the first ExecuteSort, which passes it to the
		// strategy.
		materialCardList = new List<Card> ();
		base.Start ();
		currentState = PowerUpState.SelectBase;
		decisionButton.isEnabled = false;
		UpdateUnderExplanationLabel ();
		footerInfo.ShowSelectBaseMessage ();

		ExecuteSort ();
	}

	public override void TapCardIcon(CardListIcon cardIcon)
	{
		// Taps during the result stage are ignored.
		if (currentState == PowerUpState.SelectBase) {
			powerUp.SelectBaseCard(cardIcon);
		} else if (currentState == PowerUpState.SelectMaterial) {
			powerUp.SelectMaterialCard(cardIcon);
		}
	}

	public override void ExecuteSort()
	{
		powerUp.ExecuteSort(GetPageCard(), baseCard, materialCardList, cardGrid, currentState);
		SetSortButtonLabel ();
	}

	public void DecisionIcon() {
		powerUp.Decision(currentState);
	}


	public void CancenButton() {
		powerUp.CancelButton(currentState);
	}
	
	public void SelectMaterialButton() {
		// Leaving the result stage restores fixed icons to normal before material selection
		// starts.
		if (currentState == PowerUpState.ShowPowerUpResult) {
			ExchangeFixForNormal();
		}
		confirmWindow.Hide();
		if (materialCardList.Count == 0) {
			decisionButton.isEnabled = false;
		}
		footerInfo.ShowSelectMaterialMessage();
		currentState = PowerUpState.SelectMaterial;
		ExecuteSort();
	}

	public IEnumerator InitResultWindow(Card resultCard) {
		yield return new WaitForSeconds(0.5f);
		confirmWindowController.InitForShowResult(resultCard);
	}
	public void UpdateUnderExplanationLabel()
	{
		if (currentState == PowerUpState.SelectBase)
		{
			footerInfo.ShowSelectBaseMessage();
		}
		else if (currentState == PowerUpState.SelectMaterial)
		{
			footerInfo.ShowGetExpAndUserGold(CalcExp(), CalcUseMoney());
		}
	}

	/// <summary>
	/// Each material gives basicExp times its level, times 1.5 when its attribute matches the base,
	/// truncated per card: basicExp 100 at level 5 gives 750 if the attributes match and 500
	/// otherwise. A non-null baseCard is needed unless the list is empty.
	/// </summary>
	public int CalcExp() {
		int exp = 0;
		foreach (Card card in materialCardList) {
			
			float bonus = 1.0f;
			if (baseCard.attribute == card.attribute) {
				bonus = 1.5f;
			}
			exp +=  (int)(card.master.basicExp * card.level * bonus);
		}
		return exp;
	}

	/// <summary>
	/// Cost is the base level times 100 per material: a level 10 base with 3 materials costs 3000.
	/// </summary>
	public int CalcUseMoney() {
		return (int)baseCard.level * 100 * materialCardList.Count;
	}

	public void PowerUp() {
		powerUp.ExecutePowerUp ();
	}

	public void ExecutePowerUp() {
		// Materials with rarityId above 1 open the alert instead of sending the request.
		var selectedLegendCardList = from x in materialCardList
			where x.rarityId > 1
				select x;

		if (selectedLegendCardList.ToList ().Count > 0) {
			alertController.SetMaterialCards (selectedLegendCardList.ToList ());
			alertController.Show ();
			return;
		}
		PowerUpConnection();
	}

	public void PowerUpConnection() {
		// The loading popup shown here is hidden by OnPowerUpFail or OnPowerUp.
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
		Network.ApiClient client = Network.NetworkUtil.GetClient();

		var materialCardIdList = from x in materialCardList
			select x.userCardId;

		Network.PowerUPCardParam param = new Network.PowerUPCardParam(baseCard.userCardId, materialCardIdList.ToList());

		Network.IRequest request = client.MakeRequest ("card/composition", param, true);
		request.onSuccess = OnPowerUp;
		request.onFail = OnPowerUpFail;
		StartCoroutine (request.Connect ());
	}

	public void OnPowerUpFail () {
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
	}

	public void OnPowerUp(IDictionary response) {
		currentState = PowerUpState.ShowPowerUpResult;
		IDictionary compositionResult = (IDictionary) response["compositionResult"];
		// The value is unboxed as long first, since a boxed long cannot be cast straight to int.
		int successType = (int) (long) compositionResult["successType"];
		baseCard.Parse ((IDictionary) compositionResult["userCard"]);
		PlayerStatus.UpdateByJson ((IDictionary) compositionResult["userStatus"]);
		SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();

		// materialCardList itself is kept so LoadEffect can pass these cards to the animation.
		foreach (Card item in materialCardList) {
			cardList.Remove(item);
		}

		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		ShowPowerUpEffect (successType);
		alertController.Hide();
	}



	public void ShowPowerUpEffect(int successType) {
		StartCoroutine(LoadEffect(baseCard, successType));
	}


	public IEnumerator LoadEffect(Card poweredUpCard, int successType) {
		// Waits one frame so the PowerUpEffect in the additively loaded scene exists before it is
		// looked up.
		Application.LoadLevelAdditive ("powerUpEffect");
		yield return null;

		var effect = FindObjectOfType(typeof(PowerUpEffect)) as PowerUpEffect;
		effect.SetSuccessLabel(successType);
		effect.StartPowerUpEffect (poweredUpCard, materialCardList);
		StartCoroutine(InitResultWindow(poweredUpCard));
		// A new list is assigned rather than clearing the old one, so the list handed to the
		// effect keeps its cards while the animation iterates them.
		materialCardList = new List<Card>();
		ExecuteSort();
	}


	public void InactiveLevelMaxCard() {
		// Only acts during base selection, where cards at max level are marked fixed.
		if (currentState != PowerUpState.SelectBase) return;

		foreach (Transform simpleIcon in cardGrid.transform) {
			CardListIcon item = simpleIcon.GetComponent<CardListIcon>();
			Card card = item.card;
			if (card == null) continue;
			
			if (card.level == card.maxLevel) {
				item.Fixed();
			}
		}
	}
}
