// Stand-in for the NGUI toolkit: UIGrid and UITable, which lay out their active children when asked.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	const float CellWidth = 200f;

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public void AddChild(Transform child)
	{
		child.parent = transform;
		Reposition();
	}

	// One row, a cell per active child, in child order.
	public void Reposition()
	{
		repositionNow = false;
		int i = 0;
		foreach (Transform child in ActiveChildren(transform))
		{
			child.localPosition = new Vector3(CellWidth * i++, 0f, child.localPosition.z);
		}
	}

	internal static List<Transform> ActiveChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}
}

public class UITable : MonoBehaviour
{
	public int columns;

	// Rows of `columns` children (one row if 0), each cell as large as the largest child widget.
	public void Reposition()
	{
		List<Transform> children = UIGrid.ActiveChildren(transform);
		float w = 0f, h = 0f;
		foreach (Transform child in children)
		{
			foreach (UIWidget widget in child.GetComponents<UIWidget>())
			{
				w = Mathf.Max(w, widget.width);
				h = Mathf.Max(h, widget.height);
			}
		}
		for (int i = 0; i < children.Count; i++)
		{
			int col = columns > 0 ? i % columns : i;
			int row = columns > 0 ? i / columns : 0;
			children[i].localPosition = new Vector3(w * col, -h * row, children[i].localPosition.z);
		}
	}
}
