/*
 * Holds one card definition per master row, keyed by cardId, with base and maximum stats, growth
 * types, skill ids and a sale price. Load rebuilds the private table from JSON text through the
 * inherited loader, which calls Parse on each new Card to fill its properties from one row
 * dictionary. GetKey supplies the id used as that row's table key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
	public class Card : JsonDataCollection<Card>, IndexedData, JsonSerializable {

		/// <summary>
		/// Replaced with a new empty dictionary on every Load, so rows from an earlier load are not
		/// kept in this field.
		/// </summary>
		private static Dictionary<long, Card> collection;

		public long cardId { get; private set; }
		public long characterId { get; private set; }
		public long rarityId { get; private set; }
		public long cost { get; private set; }
		public string cardName { get; private set; }
		public string description { get; private set; }
		public long elementType { get; private set; }
		public long hpGrowType { get; private set; }
		public long attackGrowType { get; private set; }
		public long defenceGrowType { get; private set; }

		public long defaultHp { get; private set; }
		public long defaultAttack { get; private set; }
		public long defaultDefence { get; private set; }
		public long defaultRecovery { get; private set; }
		public long maxLevel { get; private set; }
		public long maxHp { get; private set; }
		public long maxAttack { get; private set; }
		public long maxDefence { get; private set; }
		public long maxRecovery { get; private set; }
		public long basicExp { get; private set; }
		public long useType { get; private set; }
		/// <summary>
		/// The five member-skill slots and five leader-skill slots are separate ids rather than a
		/// list, and each is copied from its own JSON key in Parse.
		/// </summary>
		public long memberSkillId1 { get; private set; }
		public long memberSkillId2 { get; private set; }
		public long memberSkillId3 { get; private set; }
		public long memberSkillId4 { get; private set; }
		public long memberSkillId5 { get; private set; }
		public long leaderSkillId1 { get; private set; }
		public long leaderSkillId2 { get; private set; }
		public long leaderSkillId3 { get; private set; }
		public long leaderSkillId4 { get; private set; }
		public long leaderSkillId5 { get; private set; }
		public long salePrice { get; private set; }

		public Card () {}

		public long GetKey() {
			return cardId;
		}

		/// <summary>
		/// MasterInitializer calls this with the m_card table text before any lookup that depends
		/// on cards.
		/// </summary>
		public static void Load(string text) {
			collection = new Dictionary<long, Card>();
			Load(text, collection);
		}

		/// <summary>
		/// Each value is unboxed straight to long or cast to string, so every listed key must be
		/// present and every number must arrive as a boxed long. A missing key, or a number boxed
		/// as another type, makes the cast throw and stops parsing of that row.
		/// </summary>
		public void Parse(IDictionary jsonData) {
			cardId = (long)jsonData["cardId"];
			characterId = (long)jsonData["characterId"];
			rarityId = (long)jsonData["rarityId"];
			cost = (long)jsonData["cost"];
			cardName = (string)jsonData["cardName"];
			description = (string)jsonData["description"];
			elementType = (long)jsonData["elementType"];
			hpGrowType = (long)jsonData["hpGrowType"];
			attackGrowType = (long)jsonData["attackGrowType"];
			defenceGrowType = (long)jsonData["defenceGrowType"];
			defaultHp = (long)jsonData["defaultHp"];
			defaultAttack = (long)jsonData["defaultAttack"];
			defaultDefence = (long)jsonData["defaultDefence"];
			defaultRecovery = (long)jsonData["defaultRecovery"];
			maxHp = (long)jsonData["maxHp"];
			maxAttack = (long)jsonData["maxAttack"];
			maxDefence = (long)jsonData["maxDefence"];
			maxRecovery = (long)jsonData["maxRecovery"];
			basicExp = (long)jsonData["basicExp"];
			useType = (long)jsonData["useType"];
			memberSkillId1 = (long)jsonData["memberSkillId1"];
			memberSkillId2 = (long)jsonData["memberSkillId2"];
			memberSkillId3 = (long)jsonData["memberSkillId3"];
			memberSkillId4 = (long)jsonData["memberSkillId4"];
			memberSkillId5 = (long)jsonData["memberSkillId5"];
			leaderSkillId1 = (long)jsonData["leaderSkillId1"];
			leaderSkillId2 = (long)jsonData["leaderSkillId2"];
			leaderSkillId3 = (long)jsonData["leaderSkillId3"];
			leaderSkillId4 = (long)jsonData["leaderSkillId4"];
			leaderSkillId5 = (long)jsonData["leaderSkillId5"];
			salePrice = (long)jsonData["salePrice"];
		}
	}
}
