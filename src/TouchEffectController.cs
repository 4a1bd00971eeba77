/*
 * Each frame the left mouse button or a touch goes down, moves a particle effect to the world
 * point under the pointer and plays it. The point is converted through effectCamera.
 */
using UnityEngine;

public class TouchEffectController : MonoBehaviour {

    [SerializeField]
    private ParticleSystem touchEffect;

    [SerializeField]
    private Camera effectCamera;

    private void Start() {
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            Vector3 screenPoint = Input.mousePosition;
            touchEffect.transform.position = effectCamera.ScreenToWorldPoint(screenPoint);
            touchEffect.Play();
        }
    }

}
