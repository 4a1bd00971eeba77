/*
 * Card icon that shows an owned card or a friend's leader card with its level, and opens the card
 * detail window when clicked. Opening loads the cardDetailWindow scene additively and stores a
 * detail controller in CardDetailController.tmpController for the window's Awake to pick up. An
 * owned card takes priority over a friend when both are set.
 */
using UnityEngine;

public class SimpleCardIcon : CardIconBase
{
	public Card card;
	
	private Response.Friend friend;

	[SerializeField]
	private UISprite plusIcon;
	[SerializeField]
	private UILabel levelLabel;
	
	void OnClick ()
	{
		ShowCardDetail();
	}
	
	public virtual void NoIcon ()
	{
		SetImage(-1);
		card = null;
	}
	
	public void SetCard (Card card)
	{
		if ( plusIcon != null )
		{
			plusIcon.alpha = 0f;
		}
		
		// A null card leaves the previous card, image and level label in place; only the plus icon
		// is hidden.
		if ( card == null )
		{
			return;
		}

		this.card = card;
		SetCardParam(card);
		
		if ( levelLabel != null )
		{
			levelLabel.alpha = 1f;
			levelLabel.text = string.Format("Lv {0}", card.level);
		}
	}
	
	public void SetFriend (Response.Friend friend)
	{
		if ( plusIcon != null )
		{
			plusIcon.alpha = 0f;
		}

		this.friend = friend;
		SetCardParam(friend.leaderCard);
		
		if ( levelLabel != null )
		{
			levelLabel.alpha = 1f;
			levelLabel.text = string.Format("Lv {0}", friend.leaderCard.level);
		}
	}
	
	private void SetCardParam (ICardParam cardParam)
	{
		SetImage((int)cardParam.cardId);
		SetRank((int)cardParam.rank);
	}
	
	public void ShowCardDetail ()
	{
		// No detail window during any tutorial step, while scrolling, or when a window is already
		// open.
		if ( IsScroll()
			|| PlayerStatus.tutorialId > 0 )
		{
			return;
		}
		
		if ( CardDetailController.isShow )
		{
			return;
		}
		
		if ( card != null )
		{
			ShowUserCardDetail();
		}
		else if ( friend != null )
		{
			Application.LoadLevelAdditive("cardDetailWindow");
			SetDetail(new FriendCardDetailController(friend.leaderCard));
		}
	}

	private void ShowUserCardDetail()
	{
		DecisionSound.PlaySE();
		Application.LoadLevelAdditive("cardDetailWindow");
		// The card id is passed separately, and the controller uses it as the my-page card id.
		SetDetail(new UserCardDetailController(card, card.cardId));
	}
	
	private void SetDetail(DetailController detail)
	{
		DecisionSound.PlaySE();
		CardDetailController.tmpController = detail;
	}
	
	/// <summary>
	/// Base icons never scroll; list icons override this to compare camera positions.
	/// </summary>
	protected virtual bool IsScroll ()
	{
		return false;
	}
	
	public void AddPlusIcon ()
	{
		plusIcon.alpha = 1f;
	}
	
	public void RemovePlusIcon ()
	{
		plusIcon.alpha = 0f;
	}
	
	public void RemoveLimitBreak ()
	{
		limitBreakSprite.alpha = 0f;
	}
	
	public void AddLimitBreak ()
	{
		limitBreakSprite.alpha = 1f;
	}
}
