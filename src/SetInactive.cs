/*
 * Deactivates the GameObject it is attached to whenever Execute is called.
 */
using UnityEngine;

public class SetInactive : MonoBehaviour {
    public void Execute() {
        gameObject.SetActive(false);
    }
}
