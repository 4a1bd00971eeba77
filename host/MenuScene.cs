// Stand-in for the saved parts of the menu scenes' header and footer that their serialized fields do not make: the footer named "FooterFrame" with its page buttons (sprite and collider) under footerButtons, the header's particle hider, its title's fade, its back button named "BackButton", and its menu pop-up, closed, with the button prefab's sprite; and the UI camera that the gacha effect turns off while it plays.
using UnityEngine;

public class MenuScene : MonoBehaviour
{
	static readonly string[] FOOTER_BUTTONS = { "menuButton", "stageSelectButton", "cardButton", "shopButton", "gachaButton", "friendButton" };

	// Runs before the header and footer wake: the scene's first root after its AudioManager.
	void Awake()
	{
		var footer = FindObjectOfType<FooterButtonController>().transform;
		footer.name = "FooterFrame";
		foreach (var name in FOOTER_BUTTONS) {
			var button = footer.Find(name);
			button.gameObject.AddComponent<UISprite>();
			button.gameObject.AddComponent<BoxCollider>();
			button.parent = footer.Find("footerButtons");
		}

		var header = FindObjectOfType<HeaderController>().gameObject;
		header.AddComponent<HideAllParticle>();
		header.transform.Find("backButton").name = "BackButton";
		header.transform.Find("titleSprite").gameObject.AddComponent<TweenAlpha>();
		var menuPanel = header.transform.Find("menuPanel").gameObject;
		menuPanel.AddComponent<MenuPanel>();
		menuPanel.AddComponent<PopUpWindow>();
		Engine.Child(menuPanel.transform.Find("menuButtonPrefab").gameObject, "Sprite").AddComponent<UISprite>();
		menuPanel.SetActive(false);

		new GameObject("NGUICamera").AddComponent<Camera>();
	}
}
