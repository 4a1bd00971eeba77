/*
 * Holds the mission master table, loaded from JSON into a static dictionary keyed by missionId.
 * Each mission gathers its MissionBonus rows and uses the one active now to report a bonus flag,
 * an event icon name and a reduced stamina cost. MissionBonus must be loaded before a mission's
 * bonus members are first read, because the row list is cached at that point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Master
{
    public class Mission : JsonDataCollection<Mission>, IndexedData, JsonSerializable
    {
        [JsonField]
        public long chapterId { get; private set; }

        [JsonField]
        public long missionId { get; private set; }

        [JsonField]
        public long encountNum { get; private set; }

        [JsonField]
        public long staminaCost { get; private set; }

        [JsonField]
        public long background { get; private set; }

        [JsonField]
        public string missionName { get; private set; }

        [JsonField]
        public string beforeSinario { get; private set; }

        [JsonField]
        public string afterSinario { get; private set; }

        /// <summary>
        /// Replaced wholesale by each Load; FindByChapterId reads it, so Load must run first.
        /// </summary>
        private static IDictionary<long, Mission> collection;

        private IList<MissionBonus> _bonuses;

        public Mission()
        {
        }

        public long GetKey() { return missionId; }

        public static void Load(string text)
        {
            collection = new Dictionary<long, Mission>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        //章IDに該当する一覧を返す
        public static IList<Mission> FindByChapterId(long chapterId)
        {
            // Returns every mission with the given chapterId, or an empty list when none match.
            return collection.Where(e => e.Value.chapterId == chapterId).Select(e => e.Value).ToList();
        }

        private IList<MissionBonus> bonuses
        {
            get
            {
                // Filled on first read and kept afterwards; whether a bonus is active is still
                // checked against the clock on every call.
                return _bonuses ?? (_bonuses = MissionBonus.FindByMissionId(missionId).ToList());
            }
        }

        private MissionBonus CurrentBonus()
        {
            return bonuses.FirstOrDefault(b => b.IsBonus());
        }

        public bool IsBonus()
        {
            return bonuses.Any(b => b.IsBonus());
        }

        public string EventIconName()
        {
            var bonus = CurrentBonus();
            // With campaignGraphicId "3" this gives "mission_eventIcon_3"; with no active bonus it
            // gives an empty string.
            return bonus == null ? string.Empty : string.Format("mission_eventIcon_{0}", bonus.campaignGraphicId);
        }

        public int StaminaCost {
            get {
                // The clock is read once, so a bonus that ends meanwhile cannot leave a null bonus.
                // Truncates toward zero: cost 15 with rate 0.5 gives 7.
                var bonus = CurrentBonus();
                return bonus != null ? (int)(staminaCost * (1 - bonus.staminaDownRate)) : (int)staminaCost;
            }
        }
    }
}
