/*
 * Each frame, places the object relativeY units below the top of the UI root, measured to the
 * widget's centre.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Header : PositionAdjust {
    public float relativeY;

    protected override void Adjust() {
        transform.localPosition = scaler.PositionFromTop(new Vector3(transform.localPosition.x, -(relativeY + height / 2)));
    }
}
