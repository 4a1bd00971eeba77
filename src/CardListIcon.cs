/*
 * Card icon for the scrollable card list, with a tracked state. Each state method records its
 * IconState and sets the alphas of the mask sprite, card, badge and label for that state. A press
 * remembers the list camera's height and schedules the detail window after 0.3 seconds. A release
 * cancels that and, if the camera barely moved and no detail window is open, reports the tap to
 * the scene's CardListController. SetDraggableCamera must run before any press, because press
 * handling reads the camera it stores.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using Puzzle;

public class CardListIcon : SimpleCardIcon
{
	public IconState state { get; private set; }
	
	[SerializeField]
	private UIDragCamera uiDragCamera;
	[SerializeField]
	private UILabel infoLabel;
	[SerializeField]
	private UISprite stateMaskSprite;
	[SerializeField]
	private GameObject deckMask;
	
	private GameObject cardListCamera;
	
	private float tmpCameraPositionY;
	
	/// <summary>
	/// Sort keys for which the label shows the level instead of the sorted value.
	/// </summary>
	private List<string> showLevelAttribute = new List<string>(){"level", "attribute", "createTime", "rarityId"};
	
	/// <summary>
	/// Falls back to the component on this object when no drag camera is assigned in the inspector.
	/// </summary>
	public void SetDraggableCamera (UIDraggableCamera draggableCamera)
	{
		if ( uiDragCamera == null )
		{
			uiDragCamera = GetComponent<UIDragCamera>();
		}
		uiDragCamera.draggableCamera = draggableCamera;
		cardListCamera = draggableCamera.gameObject;
	}
	
	void OnClick ()
	{
		GetComponent<DecisionSound>().Play();
	}
	
	void OnPress (bool isDown)
	{
		if ( isDown )
		{
			tmpCameraPositionY = cardListCamera.transform.localPosition.y;
			
			// Remove icons never open a detail window on hold.
			if ( state != IconState.TakeOff )
			{
				Invoke("ShowCardDetail", 0.3f);
			}
		}
		else
		{
			// Cancels the pending detail window if the press is released within 0.3 seconds.
			CancelInvoke();
			
			// Taps after a scroll, on empty slots, on cost-over icons or after the hold opened the
			// detail are ignored.
			if ( !IsScroll()
				&& !CardDetailController.isShow
				&& state != IconState.NoIcon
				&& state != IconState.CostOver )
			{
				GameObject obj = GameObject.FindGameObjectWithTag("CardListController");
				// Needs an object tagged CardListController carrying that component in the scene.
				obj.GetComponent<CardListController>().TapCardIcon(this);
			}
		}
		
		// The remove icon switches to its tapped texture while held and back on release.
		if ( state == IconState.TakeOff )
		{
			if ( isDown )
			{
				SetTakeOffTapIcon();
			}
			else
			{
				SetTakeOffIcon();
			}
		}
	}
	
	protected override bool IsScroll ()
	{
		// A camera move of one unit or more since the press counts as a scroll. ShowCardDetail
		// also checks this, so a scroll blocks the held detail window too.
		return (Mathf.Abs(tmpCameraPositionY - cardListCamera.transform.localPosition.y) >= 1f);
	}
	
	public void Fixed ()
	{
		state = IconState.Fixed;
		// Fixed dims the card like the marked states but keeps the mask hidden and leaves the
		// label unchanged.
		cardImage.alpha = 0.5f;
		limitBreakSprite.alpha = 0.5f;
		stateMaskSprite.alpha = 0f;
	}
	
	public void Normal ()
	{
		state = IconState.Normal;
		cardImage.alpha = 1f;
		limitBreakSprite.alpha = 1f;
		stateMaskSprite.alpha = 0;
		infoLabel.alpha = 1f;
	}
	
	public void Base ()
	{
		state = IconState.Base;
		SetSpriteAlphaForShowState("card_icon_base");
	}
	
	public void Material ()
	{
		state = IconState.Material;
		SetSpriteAlphaForShowState("card_icon_material");
	}
	
	public void Leader ()
	{
		state = IconState.Leader;
		SetSpriteAlphaForShowState("card_icon_reader");
	}
	
	public void Sub ()
	{
		state = IconState.Sub;
		SetSpriteAlphaForShowState("card_icon_sub");
	}
	
	public void Selected ()
	{
		state = IconState.Selected;
		SetSpriteAlphaForShowState("card_icon_selected");
	}
	
	public void Sell ()
	{
		state = IconState.Sell;
		SetSpriteAlphaForShowState("card_icon_cardSell");
	}
	
	/// <summary>
	/// Empty slot: the card reference is dropped and only the empty-slot texture stays visible.
	/// </summary>
	public override void NoIcon ()
	{
		base.NoIcon();
		card = null;
		state = IconState.NoIcon;
		
		stateMaskSprite.alpha = 0;
		limitBreakSprite.alpha = 0;
		cardImage.alpha = 1;
		
		infoLabel.alpha = 0;
		
		HideDeckMask();
	}
	
	public void CostOver ()
	{
		state = IconState.CostOver;
		SetSpriteAlphaForShowState("card_icon_costOver");
	}
	
	public void InUse ()
	{
		state = IconState.InUse;
		SetSpriteAlphaForShowState("card_icon_use");
	}
	
	public void InvisibleIcon ()
	{
		cardImage.alpha = 0;
		stateMaskSprite.alpha = 0;
		limitBreakSprite.alpha = 0;
		infoLabel.alpha = 0;
	}
	
	public void TakeOff ()
	{
		state = IconState.TakeOff;
		SetTakeOffIcon();
		stateMaskSprite.alpha = 0;
		limitBreakSprite.alpha = 0;
		infoLabel.alpha = 0;
	}
	
	/// <summary>
	/// Shared look for marked states: mask and label fully shown, card and rank badge at half
	/// alpha.
	/// </summary>
	private void SetSpriteAlphaForShowState (string stateSpriteName)
	{
		stateMaskSprite.alpha = 1f;
		infoLabel.alpha = 1f;
		cardImage.alpha = 0.5f;
		limitBreakSprite.alpha = 0.5f;
		stateMaskSprite.spriteName = stateSpriteName;
	}
	
	/// <summary>
	/// The label follows the current sort key, read by reflection from Card. Level, attribute,
	/// createTime and rarityId all show the level, for example Lv 12, or Lv Max when level equals
	/// maxLevel. Any other key, such as hp, shows the raw value and must name a public Card
	/// property.
	/// </summary>
	public void ShowLabel ()
	{
		if ( card == null )
		{
			return;
		}

		infoLabel.alpha = 1f;

		string property = SortSetting.GetStatus();
		if ( showLevelAttribute.Contains(property) )
		{
			property = "level";
		}
		
		PropertyInfo info = typeof(Card).GetProperty(property);
		var value = info.GetValue(card, null);
		
		if ( showLevelAttribute.Contains(property) )
		{
			if ( card.level == card.maxLevel )
			{
				infoLabel.text = "Lv Max";
			}
			else
			{
				infoLabel.text = string.Format("Lv {0}", value.ToString());
			}
		}
		else{
			infoLabel.text = value.ToString();
		}
	}
	
	public void HideLabel()
	{
		infoLabel.alpha = 0;
	}
	
	private void ShowDeckCard()
	{
	}
	
	public void ShowDeckMask()
	{
		deckMask.SetActive(true);
		// Restarts the fade from its beginning each time the mask is shown.
		deckMask.GetComponent<TweenAlpha>().ResetToBeginning();
	}
	
	public void HideDeckMask ()
	{
		deckMask.SetActive(false);
	}
}
