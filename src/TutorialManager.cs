/*
 * Drives the tutorial scene's panels. On Start it plays the BGM and shows the name, card or invite
 * panel matching PlayerStatus.tutorialId (7, 8 or 9). Each End method is called by its panel after
 * the server succeeds; it hides that panel and shows the next, and the invite step hands off to
 * TutorialController.EndTutorial.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	[SerializeField]InputNameTutorial nameTutorial;
	[SerializeField]SelectCardTutorial cardTutorial;
	[SerializeField]InputInvitationCodeTutorial inviteTutorial;
	const int NAME_TUTORIAL_INDEX = 7;
	const int CARD_SELECT_TUTORIAL_INDEX = 8;
	const int INVITE_TUTORIAL_INDEX = 9;

	void Start ()
	{	
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm("raid2");
		int currentIndex = PlayerStatus.tutorialId;
	
		switch(currentIndex){
		case NAME_TUTORIAL_INDEX:
			NameTutorial();
			break;
		case CARD_SELECT_TUTORIAL_INDEX:
			CardTutorial();
			break;
		case INVITE_TUTORIAL_INDEX:
			InviteTutorial();
			break;
		// Any other id leaves every panel hidden.
		default:
			break;
		}
	}
	
	void NameTutorial(){
		nameTutorial.Show();
	}
	
	void CardTutorial(){
		cardTutorial.Show();
	}
	
	void InviteTutorial(){
		inviteTutorial.Show();
	}
	
	public void EndNameTutorial(){
		nameTutorial.Hide();
		CardTutorial();
	}
	
	public void EndCardTutorial(){
		cardTutorial.Hide();
		// This opens the same panel as InviteTutorial.
		inviteTutorial.Show();
	}
	
	public void EndInviteTutorial(){
		TutorialController.Instance.EndTutorial();
	}
}
