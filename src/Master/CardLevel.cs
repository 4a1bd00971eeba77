/*
 * Loads the level-to-experience table grouped by rarity, with each group sorted by ascending
 * level, and converts between accumulated experience and level for one rarity.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class CardLevel : JsonDataCollection<CardLevel>, IndexedData, JsonSerializable {

		private static IDictionary<long, List<CardLevel>> collection;

		[JsonField] public long updateTime { get; private set; }
		[JsonField] public long necessaryExp { get; private set; }
		[JsonField] public long level { get; private set; }
		[JsonField] public long rarityId { get; private set; }
		[JsonField] public long createTime { get; private set; }
		[JsonField] public long accumulateExp { get; private set; }

		public CardLevel() {}

		public static void Load(string text) {
			collection = new Dictionary<long, List<CardLevel>>();
			var list = MiniJSON.Json.Deserialize(text) as IList;
			collection = list.Cast<IDictionary>().Select(json => {
				var level = new CardLevel(); level.Parse(json); return level;
			}).GroupBy(level => level.rarityId).ToDictionary(e => e.Key, 
			                                                 e => e.OrderBy(level => level.level).ToList());
		}

		/// <summary>
		/// Takes the last row in level order whose accumulateExp is at most exp: with thresholds 0,
		/// 100 and 250 for levels 1 to 3, exp 180 gives level 2. An unknown rarity throws
		/// KeyNotFoundException, and exp below every threshold throws because no row matches.
		/// </summary>
		public static int GetLevelFromAccumulateExp(int rarity, long exp) {
			return (int)collection[rarity].Last(level => level.accumulateExp <= exp).level;
		}
		public static int GetAccumulateExpFromLevel(int rarity, int level) {
			return (int)collection[rarity].First(c => c.level == level).accumulateExp;
		}
		public static CardLevel GetCardLevelFromAccumulateExp(int rarity, long exp) {
			return collection[rarity].Last(c => c.accumulateExp <= exp);
		}
		public void Parse(IDictionary jsonObj) {
			JsonData<CardLevel>.ParseJson(jsonObj, this);
		}

		/// <summary>
		/// Rows are stored in rarity groups rather than under a key, so this only logs an error and
		/// returns -1.
		/// </summary>
		public long GetKey() {
			Debug.LogError("Master.CardLevel.GetKey was called");
			return -1;
		}
	}
}
