/*
 * Abstract gauge that keeps a current value capped at maxValue and hands it to the subclass's
 * UpdateValue at Start. Init sets the value before the maximum.
 */
using UnityEngine;

public abstract class Gauge : AnimationValue {
    [SerializeField]
    protected float maxValue;
    public virtual void Init(float def, float max) {
        SetDefault(def);
        SetMax(max);
    }

    public virtual void SetMax(float max) {
        maxValue = max;
    }

    public virtual void SetDefault(float value) {
        currentValue = value;
    }

    public virtual void Start() {
        UpdateValue(currentValue);
    }

    protected override void Validate() {
        base.Validate();
        currentValue = Mathf.Min(currentValue, maxValue);
    }

}
