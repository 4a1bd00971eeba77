/*
 * Holds invite content rows keyed by inviteContentsId, each with a name, description, and start
 * and end times. Load replaces the table with a new dictionary filled from the JSON text, and
 * Parse copies one row's JsonField properties into the instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Master {
    public class InviteContents : JsonDataCollection<InviteContents>, IndexedData, JsonSerializable {

        private static IDictionary<long, InviteContents> collection;

        [JsonField] public long inviteContentsId { get; private set; }
        [JsonField] public string inviteName { get; private set; }
        [JsonField] public string description { get; private set; }
        [JsonField] public long startTime { get; private set; }
        [JsonField] public long endTime { get; private set; }

        public static void Load(string text) {
            collection = new Dictionary<long, InviteContents>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj) {
            ParseJson(jsonObj, this);
        }

        public long GetKey() {
            return inviteContentsId;
        }
    }
}
