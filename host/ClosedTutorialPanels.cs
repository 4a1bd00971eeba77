// Stand-in for the saved state of the tutorial scene's panels (name, card, invitation code): closed until TutorialManager opens its step's panel.
using UnityEngine;

public class ClosedTutorialPanels : MonoBehaviour
{
	void Awake()
	{
		FindObjectOfType<InputNameTutorial>().Hide();
		FindObjectOfType<SelectCardTutorial>().Hide();
		FindObjectOfType<InputInvitationCodeTutorial>().Hide();
	}
}
