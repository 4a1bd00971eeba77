/*
 * A gauge that mirrors each change onto an inner gauge with the same 0..400 range and shows the
 * value as an integer. Increase updates the inner gauge first, while Decrease updates the outer
 * gauge first.
 */
using UnityEngine;

namespace Puzzle {
    public class SynchroGauge : Gauge {
        [SerializeField] private NumberDisplay display;
        [SerializeField] private Gauge gauge;
        [SerializeField] private GameObject percent;

        private void Awake() {
	    gauge.Init(0, 400);
        }

        public override void Increase(float v) {
	    gauge.Increase(v);
	    base.Increase(v);
        }

        public override void Decrease(float v) {
	    base.Decrease(v);
	    gauge.Decrease(v);
        }

	public override void UpdateValue(float v) {
	    // The float value is truncated toward zero for display.
	    display.SetValue((int)v);
        }
    }
}
