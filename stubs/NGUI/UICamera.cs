// Stand-in for the NGUI toolkit: UICamera, which delivers the device's touch to the touched object's scripts.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static int deliveredFrame = -1;  // only one UICamera delivers in a frame
	static GameObject pressed;       // the object the finger went down on

	// Began: OnPress(true). Ended: OnPress(false), then OnClick if lifted on the object pressed.
	void Update()
	{
		if (deliveredFrame == Time.frameCount) return;
		deliveredFrame = Time.frameCount;
		if (Input.touchCount == 0) return;
		Touch touch = Input.touches[0];
		Camera cam = GetComponent<Camera>();
		Ray ray = cam != null ? cam.ScreenPointToRay(Input.mousePosition) : default(Ray);
		RaycastHit hit;
		GameObject target = Physics.Raycast(ray, out hit, float.PositiveInfinity) ? hit.collider.gameObject : null;
		if (target != null)
		{
			foreach (UIButton button in target.GetComponents<UIButton>()) if (!button.isEnabled) target = null;
		}

		if (touch.phase == TouchPhase.Began)
		{
			pressed = target;
			if (target != null) target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			GameObject was = pressed;
			pressed = null;
			if (was == null) return;
			was.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (touch.phase == TouchPhase.Ended && was == target) target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	void LateUpdate()
	{
		deliveredFrame = -1;
	}
}
