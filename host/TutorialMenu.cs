// Stand-in for the saved links of the menu scene's power-up lesson controller (TutorialMenuController): the header's back button and level label, and the footer's button parent.
using UnityEngine;

public class TutorialMenu : MonoBehaviour
{
	// Runs after MenuScene has named the header's and the footer's parts.
	void Awake()
	{
		var header = FindObjectOfType<HeaderController>().transform;
		Engine.Link(gameObject, "backButton", header.Find("BackButton").gameObject);
		Engine.Link(gameObject, "level", header.Find("levelLabel").gameObject);
		Engine.Link(gameObject, "footerButtons", GameObject.Find("FooterFrame").transform.Find("footerButtons").gameObject);
	}
}
