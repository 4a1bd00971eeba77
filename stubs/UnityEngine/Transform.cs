// Stand-in for the Unity engine: Transform (hierarchy, and position, rotation and scale kept as values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return parentT; }
			set {
				Vector3 world = position;
				bool was = go.activeInHierarchy;
				Attach(value);
				position = world;
				Engine.ActiveChanged(go, was);
			}
		}

		internal Transform root { get { return parentT == null ? this : parentT.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void Attach(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		// World values: the parent's world value plus the local one.
		public Vector3 position
		{
			// Ignores the parent's rotation and scale, which Unity applies to localPosition.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : Mul(parentT.rotation, localRotation); }
			set {
				Quaternion p = parentT == null ? Quaternion.identity : parentT.rotation;
				localRotation = Mul(new Quaternion(-p.x, -p.y, -p.z, p.w), value);
			}
		}

		public void Rotate(Vector3 eulerAngles) { localRotation = Mul(localRotation, Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z)); }

		/// <summary>
		/// Adds to localPosition along the parent's axes; Unity's default moves along the object's
		/// own rotated axes.
		/// </summary>
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

		static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// A child by name, or by path "a/b"; inactive children too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
	}
}
