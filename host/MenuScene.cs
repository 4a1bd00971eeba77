// Stand-in for the saved parts of the menu scenes' header and footer that their serialized fields do not make: the footer named "FooterFrame" with its page buttons under footerButtons, the header's particle hider, its title's fade, and its menu pop-up, closed, with the button prefab's sprite; the loading pop-up, closed.
using UnityEngine;

public class MenuScene : MonoBehaviour
{
	static readonly string[] FOOTER_BUTTONS = { "menuButton", "stageSelectButton", "cardButton", "shopButton", "gachaButton", "friendButton" };

	// Runs before the header and footer wake: the scene's first root.
	void Awake()
	{
		var footer = FindObjectOfType<FooterButtonController>().transform;
		footer.name = "FooterFrame";
		foreach (var name in FOOTER_BUTTONS) {
			var button = footer.Find(name);
			button.gameObject.AddComponent<UISprite>();
			button.parent = footer.Find("footerButtons");
		}

		var header = FindObjectOfType<HeaderController>().gameObject;
		header.AddComponent<HideAllParticle>();
		header.transform.Find("titleSprite").gameObject.AddComponent<TweenAlpha>();
		var menuPanel = header.transform.Find("menuPanel").gameObject;
		menuPanel.AddComponent<MenuPanel>();
		menuPanel.AddComponent<PopUpWindow>();
		var sprite = new GameObject("Sprite");
		sprite.transform.parent = menuPanel.transform.Find("menuButtonPrefab");
		sprite.AddComponent<UISprite>();
		menuPanel.SetActive(false);
		FindObjectOfType<PopUpLoading>().Hide();
	}
}
