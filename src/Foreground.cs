/*
 * Puts this particle system and every particle system beneath it on the "Foreground" sorting layer
 * when the object wakes, in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class Foreground : MonoBehaviour
{
    private const string SORTING_LAYER_NAME = "Foreground";
    private void Awake()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        ps.renderer.sortingLayerName = SORTING_LAYER_NAME;
        var particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var p in particles) {
            p.renderer.sortingLayerName = SORTING_LAYER_NAME;
        }
    }
}
