/*
 * Card icon for a deck slot, marked leader or sub, whose look follows a DeckIconState.
 * ChangeIconState invokes the method named after the state, so each state value needs a matching
 * method on this class. A press remembers the deck scroll view's x position and schedules the
 * detail window. A release cancels that and reports a tap to the CardListController when the view
 * moved less than one unit.
 */
using UnityEngine;

public class DeckCardIcon : SimpleCardIcon
{
	
	public bool isLeader { get; private set; }
	public DeckIconState state { get; private set; }
	
	[SerializeField]
	private UISprite plusIconSprite;
	[SerializeField]
	private UISprite stateMaskSprite;
	[SerializeField]
	private UILabel categoryLabel;
	
	private float tmpScrollPositionX;
	
	/// <summary>
	/// The isLeader argument is not stored here, so SetLeader must set it before NoIcon picks the
	/// slot caption.
	/// </summary>
	public void InitDeckCardIcon (Card card, DeckIconState state, bool isLeader)
	{
		SetCard(card);
		ChangeIconState(state);
	}
	
	public void SetLeader (bool isLeader)
	{
		this.isLeader = isLeader;
	}
	
	public void ChangeIconState (DeckIconState state)
	{
		// Invokes by name: for example, DeckIconState.CardSelected runs CardSelected.
		Invoke(state.ToString(), 0);
	}
	
	void OnClick ()
	{
	}
	
	void OnPress (bool isDown)
	{
		if ( isDown )
		{
			Invoke("ShowCardDetail", 0.3f);
			// Needs an active object named DeckScrollView in the scene, both here and on release.
			tmpScrollPositionX = GameObject.Find("DeckScrollView").transform.localPosition.x;
		}
		else
		{
			CancelInvoke();
			
			// Treated as a tap only if the view moved less than one unit, the icon is not cost
			// over and the hold did not open the detail.
			if ( Mathf.Abs(tmpScrollPositionX - GameObject.Find("DeckScrollView").transform.localPosition.x) < 1f
				&& !CardDetailController.isShow
				&& state != DeckIconState.CostOver )
			{
				FindObjectOfType<CardListController>().TapDeckCardIcon(this);
			}
		}
	}
	
	/// <summary>
	/// Empty slot: shows the empty-slot texture with the plus icon and a caption chosen by
	/// isLeader.
	/// </summary>
	public override void NoIcon ()
	{
		base.NoIcon();
		card = null;
		SetImage(-1);
		state = DeckIconState.NoIcon;
		
		cardImage.alpha = 1;
		SetNoCard();
		limitBreakSprite.alpha = 0;
		
		plusIconSprite.alpha = 1;
		
		stateMaskSprite.alpha = 0;
		
		categoryLabel.alpha = 1;
		if ( isLeader )
		{
			categoryLabel.text = "リーダー";
		}
		else
		{
			categoryLabel.text = "サブ";
		}
	}
	
	public void NoIconSelected()
	{
		state = DeckIconState.NoIconSelected;
		
		SetNoCardTap();
		limitBreakSprite.alpha = 0;
		
		plusIconSprite.alpha = 0;
		
		stateMaskSprite.alpha = 1;
		stateMaskSprite.spriteName = "card_icon_selected";
		
		categoryLabel.alpha = 0;
	}
	
	public void CardInserted()
	{
		state = DeckIconState.CardInserted;
		
		cardImage.alpha = 1;
		limitBreakSprite.alpha = 1;
		plusIconSprite.alpha = 0;
		
		stateMaskSprite.alpha = 0;
		
		categoryLabel.alpha = 0;
	}
	
	public void CardSelected()
	{
		state = DeckIconState.CardSelected;
		
		cardImage.alpha = 0.5f;
		limitBreakSprite.alpha = 0.5f;
		
		stateMaskSprite.alpha = 1;
		stateMaskSprite.spriteName = "card_icon_selected";
		
		plusIconSprite.alpha = 0;
		
		categoryLabel.alpha = 0;
	}
	
	public void CostOver()
	{
		state = DeckIconState.CostOver;
		
		cardImage.alpha = 0.5f;
		// Cost-over hides the rank badge completely, unlike the half alpha used for selection.
		limitBreakSprite.alpha = 0.0f;
		
		stateMaskSprite.alpha = 1;
		stateMaskSprite.spriteName = "card_icon_costOver";
		
		plusIconSprite.alpha = 0;
		
		categoryLabel.alpha = 0;
	}
}
