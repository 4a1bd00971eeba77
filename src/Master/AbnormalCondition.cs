/*
 * Holds the abnormal-condition master data read from JSON. Load replaces the shared static
 * dictionary and fills it through the base class. Parse fills one record's JsonField properties,
 * and GetKey returns abnormalConditionId as the record key. Each record can roll a random strength
 * and duration within its configured ranges.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Master
{
    public class AbnormalCondition : JsonDataCollection<AbnormalCondition>, IndexedData, JsonSerializable
    {
        // 状態異常の種類
        public enum Type
        {
            None = 0,
            Obstacle = 1,
            StatusStan = 2,
            MemberSkillStan = 3,
            LeaderSkillStan = 4,
            SPDown = 5,
            LeaderSkillNegation = 6,
        }

        [JsonField]
        public long abnormalConditionId { get; private set; }

        [JsonField]
        public string abnormalConditionName { get; private set; }

        [JsonField]
        public string description { get; private set; }

        [JsonField]
        public long effect { get; private set; }

        [JsonField]
        public long effectType { get; private set; }

        [JsonField]
        public long minEffectParam { get; private set; }

        [JsonField]
        public long maxEffectParam { get; private set; }

        [JsonField]
        public long minEffectTime { get; private set; }

        [JsonField]
        public long maxEffectTime { get; private set; }

        static private IDictionary<long, AbnormalCondition> collection;

        public static void Load(string text)
        {
            // A fresh dictionary is made on each call, so loading again drops the earlier records.
            collection = new Dictionary<long, AbnormalCondition>();
            Load(text, collection);
        }

        public void Parse(IDictionary jsonObj)
        {
            ParseJson(jsonObj, this);
        }

        public long GetKey()
        {
            return this.abnormalConditionId;
        }

        /// <summary>
        /// effectType is cast directly, so a value with no named member still comes back as that
        /// number typed as Type.
        /// </summary>
        public Type type { get { return (Type)effectType; } }

        public int RandomCount()
        {
            // The integer Random.Range excludes its upper bound, hence the +1: min 2 and max 4
            // yields 2, 3 or 4. The long values are truncated to int.
            return Random.Range((int)minEffectParam, (int)maxEffectParam + 1);
        }

        public int RandomTime()
        {
            return Random.Range((int)minEffectTime, (int)maxEffectTime + 1);
        }
    }
}
