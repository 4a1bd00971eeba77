/*
 * Base for how the card detail window behaves for each kind of card. SetCardParam must run before
 * SetCard. SetCard keeps the window controller and fills its portrait, information panel, icon
 * image and rank badge from the stored card.
 */
using UnityEngine;

public abstract class AbstractDetailController : DetailController
{
	protected ICardParam param;
	protected CardDetailController controller;

	public void SetCardParam(ICardParam param)
	{
		this.param = param;
	}
	
	public void SetCard(CardDetailController controller)
	{
		this.controller = controller;
		controller.characterTexture.mainTexture = TextureHolder.GetCharacter(param.cardId, false);
		
		controller.cardInformationController.InitCardInformation(param);
		controller.icon.SetImage((int)param.cardId);
		controller.icon.SetRank((int)param.rank);
	}
	
	public abstract void SetCardToMyPage();
	public abstract void TouchScreen();
	public abstract void InitButtons();
}
