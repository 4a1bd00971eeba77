/*
 * Shows the player's five decks as a centered swipe row. Centering a deck makes it the main deck
 * and refreshes the parent SelectDeckPanel's status.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Menu.Mission
{
	public class DeckScrollView : MonoBehaviour
	{
		[SerializeField]
		GameObject deckPrefab;
		[SerializeField]
		GameObject deckViewRoot;
		[SerializeField]
		UICenterOnChild centerOn;
		[SerializeField]
		GameObject backward;
		[SerializeField]
		GameObject forward;

		SelectDeckPanel controller;

		IList<Deck> decks;

		Deck current;

		void Awake()
		{
			// With no decks loaded nothing is built, and Start then centers nothing.
			if (PlayerStatus.Decks == null) return;
			decks = new List<Deck>();
			controller = GetComponentInParent<SelectDeckPanel>();
			for (int i = 0; i < 5; i++)
			{
				var deckObj = NGUITools.AddChild(deckViewRoot, deckPrefab);
				// Decks sit 700 units apart, from x 0 to x 2800.
				deckObj.transform.localPosition = Vector3.right * 700 * i;
				var deck = deckObj.GetComponent<Deck>();
				deck.SetDeck(i);
				decks.Add(deck);
			}
			centerOn.Recenter();
		}

		void Start()
		{
			if (decks == null) return;
			// mainDeckNo must match one of the built decks, or First throws.
			var deckPosition = decks.First(d => d.deckNo == PlayerStatus.mainDeckNo).transform;
			centerOn.onCenter = OnCenter;
			centerOn.CenterOn(deckPosition);
		}


		void OnCenter(GameObject centerObj)
		{
			if (centerObj == null) return;
			current = centerObj.GetComponent<Deck>();
			if (current == null) return;

			// Each centered deck is stored as the main deck before the panel refreshes its status.
			PlayerStatus.mainDeckNo = current.deckNo;
			controller.UpdateStatus();

			backward.SetActive(true);
			forward.SetActive(true);
			// The arrows hide at the first and last deck.
			if (current == decks.First()) backward.SetActive(false);
			if (current == decks.Last()) forward.SetActive(false);
		}

		public void Forward()
		{
			var index = decks.IndexOf(current);
			// Forward wraps, so from index 4 it goes to (4 + 1) % 5 = 0.
			centerOn.CenterOn(decks[(index + 1) % decks.Count].transform);
		}

		public void Backward()
		{
			var index = decks.IndexOf(current);
			centerOn.CenterOn(decks[(index - 1) % decks.Count].transform);
		}
	}
}
