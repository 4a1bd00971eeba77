// Stand-in for the NGUI toolkit: NGUITools, the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		Attach(parent, go);
		return go.AddComponent<T>();
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// Detached at once, destroyed at the end of the frame.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	public static void AdjustDepth(GameObject go, int adjustment)
	{
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) w.depth += adjustment;
	}

	// Raises the object's widgets above the others.
	public static void BringForward(GameObject go)
	{
		int max = 0;
		foreach (UIWidget w in Object.FindObjectsOfType<UIWidget>()) if (w.depth > max) max = w.depth;
		AdjustDepth(go, max + 1);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}
}
