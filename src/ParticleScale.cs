/*
 * Multiplies the start size of each particle system on this object and its children by the UI
 * root's scale factor once at Start.
 */
using UnityEngine;

public class ParticleScale : MonoBehaviour {
	// Use this for initialization
	void Start () {
        var uiRootScale = (UIRootScale)FindObjectOfType(typeof(UIRootScale));
        var particleSystems = GetComponentsInChildren<ParticleSystem>();
        foreach(var p in particleSystems) {
            p.startSize = p.startSize * uiRootScale.ParticleScale();
        }
	}
}
