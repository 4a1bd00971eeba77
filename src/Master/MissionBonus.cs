/*
 * Holds the mission bonus master table, loaded from JSON into a static dictionary keyed by
 * missionBonusId. A bonus is active on one weekday within a window of seconds after midnight.
 * Mission looks up its rows by missionId and reads staminaDownRate and campaignGraphicId from the
 * row that is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Master
{
    public class MissionBonus : JsonDataCollection<MissionBonus>, IndexedData, JsonSerializable
    {
        [JsonField]
        public long missionBonusId { get; private set; }
        [JsonField]
        public long missionId { get; private set; }
        [JsonField]
        public long emergeWeek { get; private set; }
        [JsonField]
        public long startTime { get; private set; }
        [JsonField]
        public long endTime { get; private set; }
        [JsonField]
        public string campaignGraphicId { get; private set; }
        [JsonField]
        public double staminaDownRate { get; private set; }

        private static IDictionary<long, MissionBonus> collection;

        public MissionBonus()
        {
            
        }

        public long GetKey()
        {
            return missionBonusId;
        }

        public static void Load(string text)
        {
            collection = new Dictionary<long, MissionBonus>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        public bool IsBonus()
        {
            // Uses the device's local clock, not a fixed time zone.
            DateTime now = DateTime.Now;

            // emergeWeek is matched against DayOfWeek, where Sunday is 0 and Saturday is 6.
            if ((int)emergeWeek != (int)now.DayOfWeek) {
                return false;
            }

            double secondsSinceMidnight = now.TimeOfDay.TotalSeconds;

            // Both bounds are inclusive, so startTime 43200 with endTime 46800 covers 12:00:00
            // through 13:00:00.
            return startTime <= secondsSinceMidnight && secondsSinceMidnight <= endTime;
        }

        public static IEnumerable<MissionBonus> FindByMissionId(long missionId)
        {
            // The query is deferred and runs only when enumerated; Mission copies the result with
            // ToList.
            return collection.Values.Where(e => e.missionId == missionId);
        }
    }
}
