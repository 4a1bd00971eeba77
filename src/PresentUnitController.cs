/*
 * One row in the present list, showing a present's name, message and distribution text. The
 * presentType selects the card icon or an item sprite. The row keeps the present's id for claim
 * requests, and its claim button forwards to the owning PresentController, which later calls
 * GetEffect before destroying the row.
 */
using UnityEngine;

public class PresentUnitController : MonoBehaviour {

	[SerializeField] UISprite ItemSprite;
	[SerializeField] GameObject cardIcon;
	[SerializeField] UILabel presentExplainLabel;
	[SerializeField] UILabel presentName;
	[SerializeField] UILabel distributionDate;
	[SerializeField] TweenAlpha buttonTweenAlpha;
	[SerializeField] TweenAlpha getTextTweenAlpha;

	PresentController controller;
	PresentState state;

	public Response.Present present{ get; private set; }
	public long id{ get; private set; }

	public void InitPresentUnit(Response.Present present, PresentController controller)
	{
		this.present = present;
		this.id = present.userPresentId;
		// presentType is cast directly into PresentState, so the server's numbering must match the
		// enum.
		state = (PresentState)(int)present.presentType;
		this.controller = controller;
		presentExplainLabel.text = present.message;
		switch (state)
		{
		// Card presents hide the item sprite and show a card icon built from the master card with
		// presentId.
		case PresentState.Card:
			var card = new Card(JsonDataCollection<Master.Card>.Find(present.presentId));
			presentName.text = card.name;
			ItemSprite.alpha = 0f;
			cardIcon.SetActive(true);
			cardIcon.GetComponent<SimpleCardIcon>().SetCard(card);
			break;
		// Item and Exp set only the name, leaving the sprite and card icon as the prefab has them.
		case PresentState.Item:
			presentName.text = string.Format( "アイテム{0}個", present.presentNum);
			break;
		case PresentState.Money:
			presentName.text = string.Format ("エヴァG{0}G", present.presentNum);
			cardIcon.SetActive(false);
			ItemSprite.alpha = 1f;
			ItemSprite.spriteName = "present_icon_Gold";
			break;
		case PresentState.FriendPoint:
			presentName.text = string.Format ("フレンドポイント{0}FP", present.presentNum);
			cardIcon.SetActive(false);
			ItemSprite.alpha = 1f;
			ItemSprite.spriteName = "present_icon_FP";
			break;
		case PresentState.Exp:
			presentName.text = string.Format( "経験値{0}ポイント", present.presentNum);
			break;
		case PresentState.Stone:
			presentName.text = string.Format ("エヴァストーン{0}個", present.presentNum);
			cardIcon.SetActive(false);
			ItemSprite.alpha = 1f;
			ItemSprite.spriteName = "present_icon_evaStone";
			break;

		}

		distributionDate.text = present.situation;
	
	}

	public void GetPresent()
	{
		controller.GetPresent(this);
	}

	/// <summary>
	/// Fades the claim button and its text out by reversing their tweens.
	/// </summary>
	public void GetEffect()
	{
		buttonTweenAlpha.PlayReverse();
		getTextTweenAlpha.PlayReverse();
	}
}
