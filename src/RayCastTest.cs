/*
 * On each left click, casts a ray from the cursor through this object's camera and logs this
 * object and the collider it hits first.
 */
using UnityEngine;

public class RayCastTest : MonoBehaviour {

  void Start () {
  }

  private void Update()
  {
    if (Input.GetMouseButtonDown (0))
    {
      // Clicks outside this camera's pixel rectangle are ignored, so a partial viewport reacts
      // only within its own area.
      if (!Contains(Input.mousePosition))
        return;

      Ray ray = gameObject.camera.ScreenPointToRay(Input.mousePosition);

      RaycastHit hit;
      if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
      {
        Debug.Log ("hit");
        Debug.Log (gameObject);
        Debug.Log (hit.collider.gameObject);
      }
    }
  }

  private bool Contains(Vector3 point)
  {
    return camera.pixelRect.Contains (new Vector2(point.x, point.y));
  }
}
