/*
 * Shows a gauge on an NGUI slider. UpdateValue divides by maxValue, so 30 of 120 gives 0.25, and
 * UpdateRate sets the fraction directly.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class SliderGauge : Gauge {
    protected UISlider uislider;

    public virtual void Awake() {
        uislider = GetComponent<UISlider>();
    }

    public override void UpdateValue(float value) {
        uislider.value = value / maxValue;
    }

    public void UpdateRate(float rate) {
        uislider.value = rate;
    }

}
