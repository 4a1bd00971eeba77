// Stand-in for the menu scene's saved card icon pool "CardIconGridController": its icon camera "CardListCamera", which scrolls the card lists, with the icon grid "CardListRoot/Grid" below it, and the list icon prefab, its deck mask off, kept out of the scene.
using UnityEngine;

public class CardIconGridController : MonoBehaviour
{
	// Runs before CardIconHolder wakes and fills the grid.
	void Awake()
	{
		var camera = transform.Find("cardIconCamera").gameObject;
		camera.name = "CardListCamera";
		camera.AddComponent<CustomUIDraggableCamera>();
		camera.AddComponent<UIViewport>();
		var root = new GameObject("CardListRoot").transform;
		root.parent = camera.transform;
		var grid = transform.Find("cardIconGrid");
		grid.name = "Grid";
		grid.parent = root;

		var prefabs = new GameObject("prefabs");
		prefabs.transform.parent = transform;
		prefabs.SetActive(false);
		var icon = transform.Find("cardIcon");
		icon.parent = prefabs.transform;
		icon.gameObject.AddComponent<CardListIcon>();
		icon.Find("deckMask").gameObject.SetActive(false);
	}
}
