/*
 * Base class for components that set their position from UIRootScale. Awake caches the scene's
 * UIRootScale and the widget height, which is 0 when there is no UIWidget, and Adjust then runs at
 * Awake and on every Update, including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class PositionAdjust : MonoBehaviour {
    protected UIRootScale scaler;
    protected int height;

    protected void Awake() {
        scaler = FindObjectOfType<UIRootScale>();
        UIWidget widget = GetComponent<UIWidget>();
        height = (widget == null) ? 0 : widget.height;
        Adjust();
    }

    protected void Update() {
        Adjust();
    }

    protected abstract void Adjust();
}
