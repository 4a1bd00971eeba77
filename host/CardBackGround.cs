// Stand-in for the card screens' scenes (CardList, cardPowerUp, cardLimitBreak, cardSell, CardFormation, library): their background root "CardBackGround" with its camera and box, and the saved parts of their "UI" root that the serialized fields do not make: windows inside their pop-ups, the power-up lesson's exit button hidden, icon grids, the five decks and the references between parts.
using UnityEngine;

public class CardBackGround : MonoBehaviour
{
	// Slots of the confirm and alert windows' grids.
	const int GRID_ICONS = 10;

	// The scene's first root: runs before the screen's controller and its parts wake.
	void Awake()
	{
		new GameObject("BGCamera").AddComponent<Camera>().transform.parent = transform;
		var root = new GameObject("BackGroundRoot");
		root.transform.parent = transform;
		root.AddComponent<UIRoot>();
		root.AddComponent<UIRootScale>();
		new GameObject("BoxCenter").AddComponent<UISprite>().transform.parent = transform;

		var controller = FindObjectOfType<CardListController>();
		var ui = controller.gameObject;
		ui.name = "UI";
		ui.tag = "CardListController";
		Part(ui, "uiRootScale").AddComponent<UIRoot>();
		Part(ui, "dragCameraSprite").AddComponent<UIDragCamera>();
		Part(ui, "scrollBarSprite").AddComponent<UIScrollBar>();
		// The sort window sorts the screen's own list; it and the alerts are saved closed.
		Engine.Link(Part(ui, "sortWindow"), "cardListController", ui);
		Part(ui, "sortWindow/window").SetActive(false);

		if (controller is CardSellController) {
			InWindow(ui, "confirmWindowController", "confirmWindow");
			Icons(Part(ui, "confirmWindow/confirmWindowController/sellCardGrid"));
			Part(ui, "sellAlertControlller").AddComponent<PopUpWindow>();
			Icons(Part(ui, "sellAlertControlller/sellCardGrid"));
			Part(ui, "sellAlertControlller").SetActive(false);
		} else if (controller is PowerUpController) {
			var window = InWindow(ui, "confirmWindowController", "confirmWindow");
			Icons(Part(ui, "confirmWindow/confirmWindowController/materialGrid"));
			Part(ui, "confirmWindow/confirmWindowController/baseCardDetail/levelBar/expectionBar").AddComponent<TweenAlpha>();
			Engine.Link(window, "levelBar", Part(ui, "confirmWindow/confirmWindowController/baseCardDetail/levelBar"));
			Engine.Link(window, "footerInfo", ((PowerUpController)controller).footerInfo.gameObject);
			// The lesson's exit button shows only at its end.
			Part(ui, "confirmWindow/confirmWindowController/ShitoButton").SetActive(false);
			Part(ui, "alertController").AddComponent<PopUpWindow>();
			Icons(Part(ui, "alertController/materialGrid"));
			Part(ui, "alertController").SetActive(false);
		} else if (controller is LimitBreakController) {
			InWindow(ui, "confirmWindowController", "confirmWindow");
		} else if (controller is FormationController) {
			// The deck scroll view centres one of its five decks, each of five slots.
			var decks = Part(ui, "deckScrollView");
			decks.name = "DeckScrollView";
			decks.AddComponent<UICenterOnChild>();
			Engine.Link(ui, "deckCenterOnChild", decks);
			// Nothing is selected when the screen opens.
			Engine.Link(ui, "selectedCard", null);
			Engine.Link(ui, "selectedDeckIcon", null);
			for (int deckNo = 1; deckNo <= 5; deckNo++) {
				var deck = new GameObject("Deck" + deckNo);
				deck.transform.parent = decks.transform;
				for (int slot = 1; slot <= 5; slot++) {
					var icon = new GameObject("Card" + slot);
					icon.transform.parent = deck.transform;
					icon.AddComponent<DeckCardIcon>();
				}
			}
		}
	}

	static GameObject Part(GameObject ui, string path)
	{
		return ui.transform.Find(path).gameObject;
	}

	/// <summary>The part goes inside the pop-up window that shows it.</summary>
	static GameObject InWindow(GameObject ui, string part, string window)
	{
		var go = Part(ui, part);
		go.transform.parent = Part(ui, window).transform;
		return go;
	}

	/// <summary>A grid's card icons.</summary>
	static void Icons(GameObject grid)
	{
		for (int i = 1; i <= GRID_ICONS; i++) {
			var icon = new GameObject("icon" + i);
			icon.transform.parent = grid.transform;
			icon.AddComponent<SimpleCardIcon>();
		}
	}
}
