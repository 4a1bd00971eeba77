/*
 * Keeps the object relativeY plus half its height above the screen bottom, through the scaler,
 * keeping its x. It runs in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Footer : PositionAdjust {
    public float relativeY;
    
    protected override void Adjust () {
        transform.localPosition = scaler.PositionFromBottom(new Vector3(transform.localPosition.x,  relativeY + height/2));
    }
}
