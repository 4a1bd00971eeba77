/*
 * Holds the clear-rank reward master table per mission, parsed from JSON. Load builds a dictionary
 * by id and then groups the rows by missionId, sorting each group by ascending clearRank. Both
 * lookups read only those groups, so Load must run first. A time qualifies for a rank when it is
 * below that rank's clearTime multiplied by 1000.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Master
{
    public class MissionClearRank : JsonDataCollection<MissionClearRank>, IReward, IndexedData, JsonSerializable
    {
        [JsonField]
        public long missionClearRankId { get; private set; }

        [JsonField]
        public long missionId { get; private set; }

        [JsonField]
        public long clearRank { get; private set; }

        [JsonField]
        public long clearTime { get; private set; }

        [JsonField]
        public long rewardType { get; private set; }

        [JsonField]
        public long rewardNum { get; private set; }

        [JsonField]
        public long rewardId { get; private set; }

        [JsonField]
        public long rewardCardLevel { get; private set; }

        static IDictionary<long, MissionClearRank> collection;

        static IDictionary<long, List<MissionClearRank>> conditions;

        public MissionClearRank()
        {
        }

        public long GetKey()
        {
            return missionClearRankId;
        }

        public RewardType RewardType
        {
            get
            {
                return (RewardType)rewardType;
            }
        }

        public static void Load(string text)
        {
            MissionClearRank.collection = new Dictionary<long, MissionClearRank>();
            Load(text, collection);

            conditions = collection
                                .Select(e => e.Value)
                                .GroupBy(m => m.missionId)
                                .ToDictionary(e => e.Key, e => e.OrderBy(m => m.clearRank).ToList());
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        public static IList<MissionClearRank> GetClearRank(long missionId, long time)
        {
            // A mission with no rank rows gives an empty list.
            if (!conditions.ContainsKey(missionId)) {
                return new List<MissionClearRank>();
            }

            var ranks = conditions[missionId];
            // Example with ranks 1, 2 and 3 at clearTime 120, 90 and 60 and a time of 80000: it
            // passes 120000 and 90000 but not 60000, so ranks 1 and 2 are returned in that order.
            return ranks
                .Where(m => time < m.clearTime * 1000)
                .ToList();
        }

        public static int GetClear(long missionId, long time)
        {
            if (!conditions.ContainsKey(missionId)) {
                return 0;
            }

            var ranks = conditions[missionId];

            // The last qualifying row in ascending order is the highest rank reached, which is 2
            // in the example above; 0 means no rank was met or the mission has no rows.
            var rank = ranks
                .Where(m => time < m.clearTime * 1000)
                .LastOrDefault();

            return rank == null ? 0 : (int)rank.clearRank;
        }
    }
}
