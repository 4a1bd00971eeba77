// Stand-in for the NGUI toolkit: NGUIMath, the bounds of the widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(trans.position, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, 0f);
		foreach (UIWidget w in widgets)
		{
			Vector3 p = w.transform.position;
			// Ignores pivot, scale and z; NGUI measures each widget's world corners instead.
			min = new Vector3(Mathf.Min(min.x, p.x - w.width * 0.5f), Mathf.Min(min.y, p.y - w.height * 0.5f), 0f);
			max = new Vector3(Mathf.Max(max.x, p.x + w.width * 0.5f), Mathf.Max(max.y, p.y + w.height * 0.5f), 0f);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
