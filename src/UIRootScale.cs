/*
 * Forces the NGUI root to a fixed height of 1136 and converts between world positions and centred
 * UI coordinates, using manualWidth, which defaults to 640. UI positions measure from the screen
 * centre, so the top edge is +568 and the bottom edge is -568.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootScale : MonoBehaviour {
    private const float unitScale = 1.126761f; // 1280 / 1136
    [SerializeField]
    private int manualWidth = 640;

    private UIRoot root;

    /// <summary>
    /// This overrides the root's scaling settings every time Awake runs, in edit mode as well as in
    /// play.
    /// </summary>
    void Awake() {
        root = GetComponent<UIRoot>();

        root.scalingStyle = UIRoot.Scaling.FixedSize;
        root.manualHeight = 1136;
    }

    public int Width {
        get {
            return manualWidth;
        }
    }

    public int Height {
        get {
            return root.manualHeight;
        }
    }

    public Vector3 PositionFromBottom(Vector3 relativePosition) {
        Vector3 offset = new Vector3(0.0f, -root.manualHeight / 2);
        return relativePosition + offset;
    }

    public Vector3 PositionFromTop(Vector3 relativePosition) {
        Vector3 offset = new Vector3(0.0f, +root.manualHeight / 2);
        return relativePosition + offset;
    }


    /// <summary>
    /// Viewport coordinates from 0 to 1 are shifted to centre on the screen. With a width of 640,
    /// the viewport point (0.75, 0.5) becomes (160, 0).
    /// </summary>
    public Vector3 WorldToUIPosition(Vector3 position) {
        Vector3 pos = Camera.main.WorldToViewportPoint(position);
        return new Vector3(manualWidth * (pos.x - 0.5f), root.manualHeight * (pos.y - 0.5f));
    }

    public Vector3 UIToWorldPosition(Camera camera, Vector3 localPos) {
        int manualHeight = root.manualHeight;

        localPos.x = localPos.x / manualWidth + 0.5f;
        localPos.y = localPos.y / manualHeight + 0.5f;
        // Subtracting the camera's z turns the z value into a distance from the camera for
        // ViewportToWorldPoint. The result is then flattened to z 0.
        localPos.z -= camera.gameObject.transform.position.z;

        Vector3 pos = camera.ViewportToWorldPoint(localPos);
        pos.z = 0.0f;

        return pos;
    }

    /// <summary>
    /// With the defaults, this returns 1136/640, which is 1.775.
    /// </summary>
    public float GetAspectRatio() {
        return (float)root.manualHeight / manualWidth;
    }

    /// <summary>
    /// With an activeHeight of 1136, this gives 1280/1136/unitScale, which is about 1. Shorter
    /// active heights give larger values.
    /// </summary>
    public float ParticleScale () {
        return (1280 / (float)root.activeHeight) / unitScale;
    }
}
