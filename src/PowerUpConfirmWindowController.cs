/*
 * Fills the power-up confirmation window for three stages: the chosen base card, the base with its
 * selected materials and predicted level, and the result after the server reply. InitForSelectBase
 * stores the base card and finds the PowerUpController, so it must run before the other two Init
 * methods, which read both. All experience and gold figures come from that controller. The
 * material grid's child icons are either reset to empty plus slots or filled with cards in list
 * order. When tutorialId is 3, each stage also toggles the pointers, buttons and guide messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpConfirmWindowController : MonoBehaviour {

	[SerializeField]
	private CardDetailSprite baseCardDetail;
	[SerializeField]
	private GameObject materialGrid;
	[SerializeField]
	private GameObject simpleIconPrefab;
	[SerializeField]
	private UILabel explanation;
	[SerializeField]
	private UIButton executePowerUpButton;
	[SerializeField]
	private UISprite baseCardIndex;
	[SerializeField]
	private GameObject upArrow;
	[SerializeField]
	private PowerUpFooterInfo footerInfo;
	[SerializeField]
	private UIButton cancelButton;
	[SerializeField] 
	private GameObject selectMaterialPointer;
	[SerializeField]
	private GameObject powerUpPointer;
	[SerializeField]
	private GameObject cancelPointer;
	[SerializeField]
	private UIButton selectMaterialButton;
	[SerializeField]
	private GameObject messageWindowPrefab;
	[SerializeField]
	private GameObject confirmWindowRoot;
	[SerializeField]
	private GameObject ShitoButton;
	[SerializeField]
	private CardLevelBar levelBar;

	private Card baseCard;

	private PowerUpController powerUpController;
	public void InitForSelectBase(Card baseCard) {
		levelBar.HideExpectationValue();
		this.baseCard = baseCard;
		powerUpController = (PowerUpController)GameObject.FindObjectOfType(typeof(PowerUpController));

		baseCardDetail.Init(baseCard);
		// CleanMaterialGrid only adds plus icons, so the loop below also clears each slot's card
		// and limit-break mark.
		CleanMaterialGrid();

		executePowerUpButton.isEnabled = false;

		UpdateNeedExpAndMoneyLabel();

		baseCardIndex.spriteName = "index_PowerUP_BaceCard";
		upArrow.SetActive(false);

		foreach (Transform simpleIcon in materialGrid.transform) {
			SimpleCardIcon item = simpleIcon.GetComponent<SimpleCardIcon>();
			item.NoIcon();
			item.AddPlusIcon();
			item.RemoveLimitBreak();
		}
		if (PlayerStatus.tutorialId == 3) {
			cancelButton.isEnabled = false;
			selectMaterialPointer.SetActive(true);
			powerUpPointer.SetActive(false);
			cancelPointer.SetActive(false);
			selectMaterialButton.isEnabled = true;

			powerUpController.ShowMessage("次に素材となるカードを選択よ", 800);

		} else {
			selectMaterialPointer.SetActive(false);
			powerUpPointer.SetActive(false);
			cancelPointer.SetActive(false);
		}
	}

	public void InitForSelectMaterial(List<Card> materialCards) {
		levelBar.ShowExpectationValue(baseCard, powerUpController.CalcExp());
		int count = 0;
		// Slots fill in list order: with a ten-icon grid and three materials, icons 0 to 2 show
		// cards and icons 3 to 9 revert to empty plus slots.
		foreach (Transform simpleIcon in materialGrid.transform) {
			SimpleCardIcon item = simpleIcon.GetComponent<SimpleCardIcon>();
			if (count < materialCards.Count) {
				item.SetCard(materialCards[count]);
				item.RemovePlusIcon();
			} else {
				item.NoIcon();
				item.AddPlusIcon();
				item.RemoveLimitBreak();
			}
			count++;
		}

		// The button is only ever enabled here; with no materials it keeps the state
		// InitForSelectBase left.
		if (materialCards.Count > 0) {
			executePowerUpButton.isEnabled = true;
		}
		// The predicted level uses accumulated exp: for example, base exp 500 plus 300 from
		// materials gives 800, which is looked up in the level table for the card's rarity.
		long totalExp = baseCard.exp + powerUpController.CalcExp();
		int afterLevel = Master.CardLevel.GetLevelFromAccumulateExp((int)baseCard.rarityId, totalExp);
		baseCardDetail.SetAfterValueForPowerUp(afterLevel, (int)baseCard.maxLevel);
		// The explanation label is hidden while materials are chosen and shown again only on the
		// result stage.
		explanation.alpha = 0;
		baseCardIndex.spriteName = "index_PowerUP_BaceCard";
		UpdateNeedExpAndMoneyLabel();
		upArrow.SetActive(true);

		if (PlayerStatus.tutorialId == 3) {

			cancelButton.isEnabled = false;
			selectMaterialPointer.SetActive(false);
			powerUpPointer.SetActive(true);
			cancelPointer.SetActive(false);
			selectMaterialButton.isEnabled = false;

			powerUpController.HideMessage();
		}
	}

	public void InitForShowResult(Card resultCard) {
		levelBar.HideExpectationValue();
		CleanMaterialGrid();

		baseCardDetail.Init(resultCard);
		baseCardDetail.SetResultValueForPowerUP(resultCard);
		executePowerUpButton.isEnabled = false;

		UpdateNeedExpAndMoneyLabel();

		explanation.alpha = 1;
		baseCardIndex.spriteName = "index_PowerUP_Fix";
		footerInfo.ShowPowerupCompleteMessage();
		upArrow.SetActive(false);

		foreach (Transform simpleIcon in materialGrid.transform) {
			SimpleCardIcon item = simpleIcon.GetComponent<SimpleCardIcon>();
			item.NoIcon();
			item.AddPlusIcon();
			item.RemoveLimitBreak();
		}
		if (PlayerStatus.tutorialId == 3) {

			cancelButton.isEnabled = true;
			// In the tutorial the cancel button's first child is hidden and ShitoButton is shown,
			// while the cancel pointer marks the next tap.
			cancelButton.transform.GetChild(0).gameObject.SetActive(false);
			ShitoButton.SetActive(true);
			selectMaterialPointer.SetActive(false);
			powerUpPointer.SetActive(false);
			cancelPointer.SetActive(true);
			selectMaterialButton.isEnabled = false;
			// Card 119 gets its own message and message window texture 2.
			if (baseCard.cardId == 119){
				powerUpController.ShowMessage("あなたペンペンと使徒を戦わせるつもりなの?!\nまあいいわ、使徒を倒しに行きましょう", 800);
				powerUpController.SetMessageWindowTexture(2);
			}
			else {
				powerUpController.ShowMessage("強化されたわね\nそれじゃ使徒を倒しに行きましょう", 800);
			}

		}
	}

	private void UpdateNeedExpAndMoneyLabel() {
		footerInfo.ShowGetExpAndUserGold(powerUpController.CalcExp(), powerUpController.CalcUseMoney());
	}

	/// <summary>
	/// Leaves each icon's card content in place, so callers that need empty slots must also call
	/// NoIcon.
	/// </summary>
	private void CleanMaterialGrid() {
		foreach (Transform simpleIcon in materialGrid.transform) {
			SimpleCardIcon item = simpleIcon.GetComponent<SimpleCardIcon>();
			item.AddPlusIcon();
		}
	}
}
