using UnityEngine;

/// <summary>
/// Casts a ray from this object's camera through the mouse position and returns every physics hit
/// along it.
/// </summary>
public class RayCaster : MonoBehaviour {
    
    public RaycastHit[] GetRaycastHits() {
		var ray = camera.ScreenPointToRay(Input.mousePosition);	
		return Physics.RaycastAll(ray);
	}
}
