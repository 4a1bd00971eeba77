/*
 * Rewinds this object's tweens each time the object is enabled.
 */
using UnityEngine;

public class TweenResetOnEnable : TweenReset {

    private void OnEnable() {
        Reset();
    }
}
