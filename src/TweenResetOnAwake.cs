/*
 * Rewinds this object's tweens once, when it awakes.
 */
using UnityEngine;

public class TweenResetOnAwake : TweenReset {

    private void Awake() {
        Reset();
    }

}
