/*
 * Creates enemy status gauges under fixed parent objects. CreateMiniGauge maps positions 1–5 to
 * gauges[0]–gauges[4] and logs any other value, then uses position 3. CreateLargeGauge always uses
 * gauges[2].
 */
using UnityEngine;

namespace Puzzle {

public class EnemyGaugeManager : SingletonMonoBehaviour<EnemyGaugeManager>
{
    [SerializeField]
    private GameObject[] gauges;
    [SerializeField]
    private GameObject miniGaugePrefab;
    [SerializeField]
    private GameObject largeGaugePrefab;

    public EnemyStatus CreateMiniGauge(int index)
    {
        if (index < 1 || 5 < index) {
            Debug.LogError(string.Format("Invalid position {0}", index));
            index = 3;
        }
        // Worked example: index 1 uses gauges[0], while index 7 is logged, becomes 3 and uses
        // gauges[2].
        var parent = gauges[index - 1];

        var obj = NGUITools.AddChild(parent, miniGaugePrefab);
        return obj.GetComponent<EnemyStatus>();
    }

    public EnemyStatus CreateLargeGauge()
    {
        var parent = gauges[2];

        var obj = NGUITools.AddChild(parent, largeGaugePrefab);
        return obj.GetComponent<EnemyStatus>();
    }
}

}
