/*
 * Adds a numeric current HP and a zero-padded "/max" label to the slider gauge. For example, a
 * maximum of 1200 shows "/01200", and values are truncated to integers.
 */
using UnityEngine;

namespace Puzzle {
public class HPGauge : SliderGauge {
    [SerializeField]
    private NumberDisplay current; // 現在のHP
    [SerializeField]
    private UILabel maxLabel; // 最大HP

    public override void Init(float hp, float maxHp)
    {
        base.Init(hp, maxHp);
        current.SetValue((int)hp);
        maxLabel.text = string.Format("/{0:00000}", (int)maxHp);
    }

    public override void UpdateValue(float value)
    {
        current.SetValue((int)value);
        base.UpdateValue(value);
    }
}

}
