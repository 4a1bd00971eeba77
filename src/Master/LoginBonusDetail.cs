/*
 * Stores the per-day rewards of a login bonus, keyed by loginBonusDetailId and found by
 * loginBonusId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Master {
    public class LoginBonusDetail : JsonDataCollection<LoginBonusDetail>, IndexedData, JsonSerializable { 

        private static IDictionary<long, LoginBonusDetail> collection;

        [JsonField] public long loginBonusDetailId { get; private set; }
        [JsonField] public long loginBonusId { get; private set; }
        [JsonField] public long bonusDay { get; private set; }
        [JsonField] public long rewardType { get; private set; }
        [JsonField] public long rewardId { get; private set; }
        [JsonField] public long rewardCardLevel { get; private set; }
        [JsonField] public long rewardNum { get; private set; }

        public static void Load(string text) {
            collection = new Dictionary<long, LoginBonusDetail>();
            Load(text, collection);
        }

        public long GetKey() {
            return loginBonusDetailId;
        }

        public void Parse(IDictionary jsonObj) {
            ParseJson(jsonObj, this);
        }

        /// <summary>
        /// Scans every row for a matching loginBonusId and copies the matches into a new list,
        /// which is empty when nothing matches. The list follows the dictionary's enumeration order
        /// rather than bonusDay, so callers that need day order must sort it themselves.
        /// </summary>
        public static List<LoginBonusDetail> GetLoginBonuses(int bonusId) {
            return collection.Select(x => x.Value).Where(y => y.loginBonusId == bonusId).Select(z => z).ToList();
        }        
    }
}
