/*
 * Holds gacha definitions keyed by gachaId: name, description, banner path, start and end times,
 * payment type and price, first-sale point and rarity, card count and sort order. Load rebuilds
 * the table from JSON text, and the loader calls Parse on each row to copy the properties marked
 * JsonField.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
    public class Gacha : JsonDataCollection<Gacha>, IndexedData, JsonSerializable {

        private static IDictionary<long, Gacha> collection;

        [JsonField] public long gachaId { get; private set; }
        [JsonField] public string gachaName { get; private set; }
        [JsonField] public string description { get; private set; }
        [JsonField] public string bannerPath { get; private set; }
        [JsonField] public long startTime { get; private set; }
        [JsonField] public long endTine { get; private set; }
        [JsonField] public long paymentType { get; private set; }
        [JsonField] public long usePrice { get; private set; }
        [JsonField] public long firstSalePoint { get; private set; }
        [JsonField] public long firstRarityId { get; private set; }
        [JsonField] public long gachaCardNum { get; private set; }
        [JsonField] public long sort { get; private set; }

        /// <summary>
        /// The class has only the implicit parameterless constructor, which the row loader uses.
        /// </summary>
        public static void Load(string text) {
            collection = new Dictionary<long, Gacha>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj) {
            ParseJson(jsonObj, this);
        }

        public long GetKey() {
            return gachaId;
        }
    }
}
