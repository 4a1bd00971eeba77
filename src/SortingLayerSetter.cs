/*
 * Sets the sorting layer of the particle renderers on this object and its children to the
 * serialized name in Awake.
 */
using UnityEngine;

public class SortingLayerSetter : MonoBehaviour {
    [SerializeField]
    string layerName;

	// Use this for initialization
    void Awake() {
        var particleSystem = GetComponent<ParticleSystem>();
        particleSystem.renderer.sortingLayerName = layerName;

        // GetComponentsInChildren also returns this object's own system, so its renderer is set
        // twice.
        var childParticles = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var particle in childParticles) {
            particle.renderer.sortingLayerName = layerName;
        }
    }
}
