/*
 * Links enemy parties to abnormal conditions with a rate, keyed by its own id, so one party can
 * have several rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Master {
public class EnemyAbnormalCondition : JsonDataCollection<EnemyAbnormalCondition>, IndexedData, JsonSerializable {

    private static IDictionary<long, EnemyAbnormalCondition> collection; 

    [JsonField] public long enemyAbnormalConditionId { get; private set; }
    [JsonField] public long enemyPartyId { get; private set; }
    [JsonField] public long abnormalConditionId { get; private set; }
    [JsonField] public long rate { get; private set; }

    /// <summary>
    /// Looked up in the AbnormalCondition table on every read rather than cached.
    /// </summary>
    public AbnormalCondition abnormal { get { return JsonDataCollection<AbnormalCondition>.Find(abnormalConditionId); } }

    public EnemyAbnormalCondition() {}

    public static void Load(string text) {
        collection = new Dictionary<long, EnemyAbnormalCondition>();
        Load(text, collection);
    }

    public void Parse(IDictionary jsonObj) {
        JsonData<EnemyAbnormalCondition>.ParseJson(jsonObj, this);
    }

    public long GetKey() {
        return enemyAbnormalConditionId;
    }

    /// <summary>
    /// The filter is lazy: it runs only when the result is enumerated, against the table present at
    /// that time. A party with no rows yields an empty sequence.
    /// </summary>
    public static IEnumerable<EnemyAbnormalCondition> GetAbnormalCondition(long partyId) {
        return collection.Values.Where(e => e.enemyPartyId == partyId);
    }
}
}
