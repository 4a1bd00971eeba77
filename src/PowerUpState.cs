/*
 * PowerUp carries out the normal power-up screen for PowerUpController: marking icons after each
 * sort, choosing the base and up to ten materials with a gold check, opening the confirmation
 * window, and cancelling. PowerUpTutorial overrides it for the tutorial with pointers and guide
 * messages. It keeps the decision button on only once three materials are chosen, plays the effect
 * without a server request and ends the tutorial on cancel. SetController must be called before
 * Init or any other method, since every method uses the controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Steps of the strengthen screen; SelectBase is the default, because the first sort runs before
/// PowerUpController.Start sets it.
/// </summary>
public enum PowerUpState
{
	SelectBase,
	SelectMaterial,
	ShowPowerUpResult
}

public class PowerUp : PowerUpInterface{
	protected PowerUpController controller;

	public void SetController (PowerUpController controller) {
		this.controller = controller;
	}

	public virtual void Init() {
		controller.basePointer.SetActive (false);
		controller.decisionPointer.SetActive (false);
		controller.materialPointer.SetActive (false);
	}

	/// <summary>
	/// Icon state follows an order of precedence: base, chosen material, max level during base
	/// selection, deck card during material selection, every other card once ten are chosen, and
	/// otherwise normal. For example, while materials are being chosen, a deck card that is already
	/// a material still shows as a material.
	/// </summary>
	public virtual void ExecuteSort(List<Card> sortedCard, Card baseCard, List<Card> materialCardList, 
	                      GameObject cardGrid, PowerUpState state) {
		controller.Sort ();
		List<Card> deckCardList = PlayerStatus.GetDeckCardList ().ToList();

		foreach (Transform simpleIcon in cardGrid.transform) {
			CardListIcon item = simpleIcon.GetComponent<CardListIcon>();
			Card card = item.card;
			if (card == null) {
				item.NoIcon();
				continue;
			}
			
			item.ShowLabel();
			if (baseCard != null && baseCard.Equals(card)) {
				item.Base();
			} else if (materialCardList.Contains(card)) {
				item.Material();
			} else if (state == PowerUpState.SelectBase && card.level >= card.maxLevel ) {
				item.Fixed();
			} else if (state == PowerUpState.SelectMaterial && deckCardList.Contains(card)) {
				item.InUse();
			} else if (materialCardList.Count == 10 ) {
				item.Fixed();
			} else {
				item.Normal();
			}
		}
		controller.SetDeckMask();
		controller.AddInvisibleIcon();
	}
	
	/// <summary>
	/// A normal tap replaces any earlier base, whose icon is restored first, and then re-sorts;
	/// tapping the base again clears it without a re-sort.
	/// </summary>
	public virtual void SelectBaseCard(CardListIcon cardIcon) {
		switch (cardIcon.state) {
		case IconState.Normal:

			if (controller.baseCard != null) {
				controller.ExchangeBaseForNormal();
			}
			controller.baseCard = cardIcon.card;
			controller.decisionButton.isEnabled = true;
			cardIcon.Base();
			controller.ExecuteSort();
			break;
		case IconState.Base:
			controller.baseCard = null;
			controller.decisionButton.isEnabled = false;
			cardIcon.Normal();
			break;
		default:
			break;
		}
	}
	
	public virtual void SelectMaterialCard(CardListIcon cardIcon) {
		switch (cardIcon.state) {
		case IconState.Normal:
			if (controller.materialCardList.Count < 10) {
				controller.decisionButton.isEnabled = true;
				controller.materialCardList.Add(cardIcon.card);
				cardIcon.Material();
				// Reaching ten materials fixes all remaining icons, and removing one from a full
				// list below unfixes them.
				if (controller.materialCardList.Count == 10) {
					controller.ExchangeNormalForFix();
				}
			} else {
				// Reached only if a normal icon is tapped while ten materials are already chosen.
				Debug.LogError("想定しない値が送られてきました");
			}
			break;
		case IconState.Material:
			if (controller.materialCardList.Count == 10) {
				controller.ExchangeFixForNormal();
			}
			controller.UpdateUnderExplanationLabel();
			controller.materialCardList.Remove(cardIcon.card);
			cardIcon.Normal();
			break;
		default:
			break;
		}
		// The button is recomputed after any change: for example, a level 20 base with 3 materials
		// costs 6000, so with 5000 gold the alert shows and the button is disabled.
		if (controller.CalcUseMoney() > PlayerStatus.money){
			SingletonMonoBehaviour<AlertPanel>.Instance.Show ("強化費用が足りません", 1.5f);
			controller.decisionButton.isEnabled = false;	
		}
		else if (controller.materialCardList.Count == 0) {
			controller.decisionButton.isEnabled = false;
		}
		else {
			controller.decisionButton.isEnabled = true;
		}
		controller.UpdateUnderExplanationLabel();
		controller.ExecuteSort();
	}
	
	/// <summary>
	/// In the result stage neither Init method runs, and the window is shown as it stands.
	/// </summary>
	public virtual void Decision (PowerUpState state) {
		if (state == PowerUpState.SelectBase) {
			controller.confirmWindowController.InitForSelectBase(controller.baseCard);
		} else if (state == PowerUpState.SelectMaterial) {
			controller.confirmWindowController.InitForSelectMaterial(controller.materialCardList);
		}
		controller.confirmWindow.Show();
	}
	
	public virtual void CancelButton(PowerUpState state) {
		// From the result stage this returns to base selection; in other stages it only closes the
		// windows and re-sorts.
		if (state == PowerUpState.ShowPowerUpResult) {
			controller.currentState = PowerUpState.SelectBase;
			controller.footerInfo.ShowSelectBaseMessage();
			controller.ExchangeFixForNormal();
		}
		controller.confirmWindow.Hide();
		controller.alertController.Hide();
		controller.ExecuteSort();
		controller.UpdatePossessionCardNum();
	}
	
	public virtual void ExecutePowerUp() {
		controller.ExecutePowerUp();
	}
}

public class PowerUpTutorial : PowerUp
{
	public override void Init() {
		// The tutorial disables the sort button, which it finds by name.
		GameObject.Find ("SortSprite").GetComponent<UIButton> ().isEnabled = false;

		controller.basePointer.SetActive (true);
		controller.decisionPointer.SetActive (false);
		controller.materialPointer.SetActive (false);
		controller.ShowMessage ("まずは強化するベースとなるカードをタップして選択よ!", 300);
	}

	/// <summary>
	/// Only shows labels, without sorting or marking icon states; entering material selection also
	/// restores fixed icons and shows the material pointer.
	/// </summary>
	public override void ExecuteSort(List<Card> sortedCard, Card baseCard, List<Card> materialCardList, 
	                                 GameObject cardGrid, PowerUpState state) {
		foreach (Transform simpleIcon in cardGrid.transform) {
			CardListIcon item = simpleIcon.GetComponent<CardListIcon>();
			Card card = item.card;

			if (card == null) {
				item.NoIcon();
				continue;
			}
			
			item.ShowLabel();

		}
		switch (state)
		{
		case PowerUpState.SelectBase:
			break;
		case PowerUpState.SelectMaterial:
			controller.ExchangeFixForNormal();
			controller.materialPointer.SetActive(true);
			controller.ShowMessage("素材にするカードを選択して、下の決定ボタンをタップしなさい", 300);
			break;
		default:
			break;
		}
		controller.AddInvisibleIcon();
	}

	public override void SelectBaseCard(CardListIcon cardIcon) {
		// The base logic runs first so that cardIcon.state already reflects the outcome of this
		// tap.
		base.SelectBaseCard (cardIcon);
		switch (cardIcon.state) {
		case IconState.Base:
			controller.basePointer.SetActive (false);
			controller.decisionPointer.SetActive (true);
			controller.ShowMessage ("ベースを選択したら決定ね", 300);
			break;
		case IconState.Normal:
			controller.basePointer.SetActive (true);
			controller.decisionPointer.SetActive (false);
			controller.ShowMessage ("ちゃんとベースカードを選択しなさい！", 300);
			break;
		default:
			break;
		}
	}
	
	public override void SelectMaterialCard(CardListIcon cardIcon) {
		base.SelectMaterialCard (cardIcon);
		// This requires three materials and sets the button after the base method has run, so it
		// replaces the result of the base method's gold check.
		if (controller.materialCardList.Count >= 3) {
			controller.decisionButton.isEnabled = true;
			controller.decisionPointer.SetActive(true);
			controller.materialPointer.SetActive(false);
			controller.ShowMessage ("素材にするカードを選択して、下の決定ボタンをタップしなさい", 300);
		} else {
			controller.decisionButton.isEnabled = false;
			controller.decisionPointer.SetActive(false);
			controller.materialPointer.SetActive (true);
			controller.ShowMessage ("素材にするカードを選択して、下の決定ボタンをタップしなさい", 300);
		}
	}

	public override void Decision (PowerUpState state) {
		base.Decision (state);
		controller.decisionPointer.SetActive (false);
	}

	/// <summary>
	/// Cancel leaves the tutorial instead of returning to base selection.
	/// </summary>
	public override void CancelButton (PowerUpState state) {
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
		SingletonMonoBehaviour<TutorialController>.Instance.FinishTutorial ();
	}

	public override void ExecutePowerUp () {
		// Plays the effect with success type 1 without sending the composition request.
		controller.ShowPowerUpEffect(1);
	}
}
