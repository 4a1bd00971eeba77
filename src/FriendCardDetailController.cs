/*
 * Detail behaviour for a friend's leader card: the my-page button is hidden, and my-page and
 * screen-touch actions do nothing.
 */
using UnityEngine;

public class FriendCardDetailController : AbstractDetailController
{
	public FriendCardDetailController (ICardParam friend)
	{
		SetCardParam(friend);
	}
	public override void SetCardToMyPage ()
	{
	}
	public override void TouchScreen ()
	{
	}
	public override void InitButtons ()
	{
		controller.setMyPageButton.SetActive(false);
	}
}
