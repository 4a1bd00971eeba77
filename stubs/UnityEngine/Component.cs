// Stand-in for the Unity engine: Component.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T[] GetComponents<T>() { return go.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}
}
