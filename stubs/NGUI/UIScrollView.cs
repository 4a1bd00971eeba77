// Stand-in for the NGUI toolkit: scrolling (UIPanel, UIScrollView, UICenterOnChild, UIWrapContent, UIDraggableCamera, UIDragCamera); no geometry, only what is set.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float width = 100f;
	public float height = 100f;

	// Only the size is kept (the callers place at 0, 0).
	public void SetRect(float x, float y, float w, float h)
	{
		width = w;
		height = h;
	}
}

public class UIScrollView : MonoBehaviour
{
	// Nothing is scrolled, so there is nothing to move back.
	public void ResetPosition()
	{
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public GameObject centeredObject { get; private set; }

	// Keeps the centred child if it is still an active child, else centres the first active child.
	public void Recenter()
	{
		Transform target = null;
		foreach (Transform child in UIGrid.ActiveChildren(transform))
		{
			if (target == null || (centeredObject != null && child.gameObject == centeredObject)) target = child;
		}
		if (target != null) CenterOn(target);
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
}

public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
}

public class UIDragCamera : MonoBehaviour
{
	// Set by the code (a property, so the engine makes no camera of its own for it).
	public UIDraggableCamera draggableCamera { get; set; }
}
