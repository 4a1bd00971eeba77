/*
 * Stores login bonus definitions keyed by loginBonusId, each with a name, description, period,
 * bonus type and reward card id. The per-day rewards are LoginBonusDetail rows that refer back
 * here through loginBonusId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
    public class LoginBonus : JsonDataCollection<LoginBonus>, IndexedData, JsonSerializable {

        private static IDictionary<long, LoginBonus> collection;

        [JsonField] public long loginBonusId { get; private set; }
        [JsonField] public string loginBonusName { get; private set; }
        [JsonField] public string description { get; private set; }
        [JsonField] public long period { get; private set; }
        [JsonField] public long bonusType { get; private set; }
        [JsonField] public long rewardCardId { get; private set; }

        /// <summary>
        /// Each call starts from a new, empty dictionary.
        /// </summary>
        public static void Load(string text) {
            collection = new Dictionary<long, LoginBonus>();
            Load(text, collection);
        }

        public long GetKey() {
            return loginBonusId;
        }

        public void Parse(IDictionary jsonObj) {
            ParseJson(jsonObj, this);
		}
	}
}
