using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Response {
	public class DeckList {
		public IList<Deck> decks { get; private set; }

		public DeckList () {
			this.decks = new List<Deck> ();
		}

		public void Parse(IList jsonObj) {
			// An empty list yields five blank decks, which have no cards and deckNo 1 to 5, as the
			// main deck number counts them.
			if (jsonObj.Count == 0) {
				for (int i = 0; i < 5; i++) {
					Deck deck = new Deck ();
					deck.SetDeckNo (i + 1);
					this.decks.Add (deck);
				}
			}

			foreach (IDictionary json in jsonObj) {
				Deck deck = new Deck ();
				deck.Parse (json);
				this.decks.Add (deck);
			}
		}
	}
}
