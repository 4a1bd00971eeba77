/*
 * Writes a fixed version string into the assigned label once, in Awake.
 */
using UnityEngine;

public class VersionLabel : MonoBehaviour {

    [SerializeField]
    private UILabel label;

    private void Awake() {
        label.text = string.Format("Version: {0}", "1.0");
    }

}
