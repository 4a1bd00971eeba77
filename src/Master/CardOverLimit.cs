/*
 * Maps a card's rarity and rank to the maximum level allowed at that rank, with rows keyed by
 * cardOverLimitId.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class CardOverLimit : JsonDataCollection<CardOverLimit>, IndexedData, JsonSerializable {

		private static IDictionary<long, CardOverLimit> collection;

		[JsonField] public long updateTime { get; private set; }
		[JsonField] public long rank { get; private set; }
		[JsonField] public long cardOverLimitId { get; private set; }
		[JsonField] public long rarityId { get; private set; }
		[JsonField] public long maxLevel { get; private set; }

		public CardOverLimit() {}

		public static void Load(string text) {
			collection = new Dictionary<long, CardOverLimit>();
			Load(text, collection);
		}

		public long GetKey() {
			return cardOverLimitId;
		}

		public void Parse(IDictionary jsonObj) {
			JsonData<CardOverLimit>.ParseJson(jsonObj, this);
		}

		/// <summary>
		/// Scans every row for the first one matching both rarityId and rank, so rarity 3 at rank 2
		/// returns that row's maxLevel. A pair with no row returns 0 instead of throwing.
		/// </summary>
		public static int GetMaxLevel(long rarityId, long rank) {
			var found = collection.Values.FirstOrDefault(col => col.rarityId == rarityId && col.rank == rank);
			return (int)(found != null ? found.maxLevel : 0);
		}
	}
}
