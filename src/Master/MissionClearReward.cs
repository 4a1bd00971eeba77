/*
 * Holds the mission clear reward master table, parsed from JSON into a static dictionary. GetKey
 * returns missionId instead of missionClearRewardId, so the dictionary is keyed by mission and
 * Find looks a reward up directly by mission id.
 */
using System.Collections;
using System.Collections.Generic;

namespace Master
{
    public class MissionClearReward : JsonDataCollection<MissionClearReward>, IReward, IndexedData, JsonSerializable
    {
        [JsonField]
        public long missionClearRewardId { get; private set; }

        [JsonField]
        public long missionId { get; private set; }

        [JsonField]
        public long rewardType { get; private set; }

        [JsonField]
        public long rewardNum { get; private set; }

        [JsonField]
        public long rewardId { get; private set; }

        [JsonField]
        public long rewardCardLevel { get; private set; }

        static IDictionary<long, MissionClearReward> collection;

        public MissionClearReward()
        {
        }

        public long GetKey()
        {
            return missionId;
        }

        public static void Load(string text)
        {
            collection = new Dictionary<long, MissionClearReward>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        public RewardType RewardType
        {
            get
            {
                // The stored number is cast straight to RewardType, the same way as in
                // MissionClearRank.
                return (RewardType)rewardType;
            }
        }

        public static MissionClearReward Find(long missionId)
        {
            // Returns null when the mission has no reward row, so callers must check for null.
            if (collection.ContainsKey(missionId)) {
                return collection[missionId];
            } else {
                return null;
            }
        }
    }
}
