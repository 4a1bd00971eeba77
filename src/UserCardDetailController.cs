/*
 * Detail behaviour for an owned card: it can be saved as the my-page card, and tapping the screen
 * toggles the information panel's fade.
 */
using UnityEngine;

public class UserCardDetailController : AbstractDetailController
{
	private long cardId;

	private bool hideStatus = false;
	public UserCardDetailController (ICardParam param, long cardId)
	{
		SetCardParam(param);
		this.cardId = cardId;
	}
	
	#region DetailController implementation
	public override void SetCardToMyPage()
	{
		PlayerStatus.myPageCardId = (int)cardId;
		// Stored both in memory and in PlayerPrefs, then confirmed by an alert that hides itself
		// after 1.5 seconds.
		PlayerPrefs.SetInt("myPageCardId", (int)cardId);
		controller.alert.ShowAndAutoHide(1.5f);
	}
	
	public override void TouchScreen ()
	{
		// hideStatus starts false, so the first tap plays the fade in reverse and the next tap
		// plays it forward.
		if (hideStatus)
		{
			controller.cardInformationTweenAlpha.PlayForward();
		}
		else
		{
			controller.cardInformationTweenAlpha.PlayReverse();
		}
		
		hideStatus = !hideStatus;
	}
	
	public override void InitButtons ()
	{
		controller.setMyPageButton.SetActive(true);
		
		// Level info is hidden when the window is opened from the library view.
		if (LibraryController.showLibrary)
		{
			controller.levelInfo.SetActive(false);
		}
	}
	#endregion
}
