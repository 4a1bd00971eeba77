/*
 * Holds one deck's cards by slot position and keeps the summed atk, def, hp, recovery and cost in
 * step with them. Every change through the indexer, Remove or Parse recomputes the totals with
 * UpdateStatus.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Master;
using System.Linq;

namespace Response {
	public class Deck : JsonData<Deck>, IDeck {
		const int MAX_CARD_NUM = 5;

		[JsonField]
		public long deckNo { get; private set; }
		[JsonField]
		public long deckCost { get; private set; }

		public int atk { get; private set; }
		public int def { get; private set; }
		public int hp { get; private set; }
		public int recovery { get; private set; }
		/// <summary>
		/// 合計コスト
		/// </summary>
		public int cost { get; private set; }

		public IDictionary<int, Card> cards;


		public Deck () {
			this.cards = new Dictionary<int, Card> ();
		}

		public Card this [int i] { set {
				this.cards [i] = value;
				UpdateStatus();
			} get {
				// The getter throws for an empty slot; Position returns null instead.
				return this.cards [i];
			}
		}

		public void SetDeckNo (int i) {
			this.deckNo = i;
		}

		public Card Position (int i) {
			return this.cards.ContainsKey (i) ? this.cards [i] : null;
		}

		public void Remove(int i) {
			this.cards.Remove(i);
			UpdateStatus();
		}

		public void Parse(IDictionary jsonObj) {
			ParseJson (jsonObj, this);
			// Cards are matched against PlayerStatus.cardList, so it must be loaded first; ids not
			// found leave the slot empty.
			foreach (IDictionary json in (IList)jsonObj["deckCardList"]) {
				long position = Int64.Parse(json["position"].ToString());
				long cardId = Int64.Parse(json["userCardId"].ToString());
				Card card = PlayerStatus.cardList.FirstOrDefault (c => c.userCardId == cardId);
				if (card != null) {
				  this.cards[(int)position] = card;
				}
			}
			UpdateStatus();
		}

		/// <summary>
		/// Totals are rebuilt from zero each time, so a removed or replaced card never lingers;
		/// null cards are skipped.
		/// </summary>
		public void UpdateStatus() {
			cost = 0;
			recovery = 0;
			hp = 0;
			def = 0;
			atk = 0;
			foreach (var kvp in this.cards) {
				var c = kvp.Value;
				if (c == null) continue;
				atk += (int)c.atk;
				def += (int)c.def;
				hp += (int)c.hp;
				recovery += (int)c.recovery;
				cost += (int)c.cost;
			}
		}
	}
}
