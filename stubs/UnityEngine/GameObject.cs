// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep;         // DontDestroyOnLoad
		internal bool placeholder;  // a blank object the engine made: asked for a component it lacks, it adds it
		internal bool inScene;      // false for a prefab loaded by Resources or held by a field
		internal bool prefab;       // a prefab that a serialized field holds (its copies keep it one)
		readonly Transform t;

		/// <summary>
		/// A plain field that takes any string; Unity's tag property throws when set to a tag that
		/// is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			t = new Transform();
			t.go = this;
			components.Add(t);
			if (inScene) Engine.objects.Add(this);
		}

		public Transform transform { get { return t; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfFlag && (t.parentT == null || t.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Engine.ActiveChanged(this, was);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			var made = Engine.BeginBatch();
			Component c = Engine.Create(this, type, 0);
			Engine.EndBatch(made);
			return c;
		}

		// A placeholder is given a concrete component it lacks, as the missing scene or prefab would have held it.
		internal Component Supply(Type type)
		{
			if (!placeholder || destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			return AddComponent(type);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// Where no component matches, a placeholder gets the type added and returned by
			// Supply; Unity's GetComponent just returns null.
			return Supply(type);
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		internal Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in Tree(false))
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// As with GetComponent, a placeholder that lacks the type has it added, where Unity
			// returns null.
			return Supply(type);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Tree(includeInactive).SelectMany(go => go.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform p = t; p != null; p = p.parentT) {
				if (!p.gameObject.activeInHierarchy) continue;
				foreach (Component c in p.gameObject.components)
					if (!c.destroyed && c is T found) return found;
			}
			return default(T);
		}

		// This object and its descendants, depth first; inactive ones (and what is below them) only if asked.
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in t.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree(includeInactive))
					yield return go;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(components.ToArray(), "SendMessage", methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver(Tree(false).SelectMany(go => go.components).ToArray(), "BroadcastMessage", methodName, value, options);
		}

		static void Deliver(Component[] to, string kind, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in to)
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Engine.Send(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError(kind + " " + methodName + " has no receiver!");
		}

		// By name, or by path: "/a/b" from a root object, "a/b" ending anywhere. Active objects only.
		public static GameObject Find(string name)
		{
			if (name.StartsWith("/")) {
				string[] parts = name.Substring(1).Split(new[] { '/' }, 2);
				foreach (GameObject go in Engine.objects.ToArray()) {
					if (go.t.parentT != null || go.name != parts[0] || !go.activeInHierarchy) continue;
					if (parts.Length == 1) return go;
					Transform found = go.t.Find(parts[1]);
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				Transform p = go.t;
				int i = path.Length - 1;
				while (i >= 0 && p != null && p.gameObject.name == path[i]) { p = p.parentT; i--; }
				if (i < 0) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined just gives null here, unlike Unity, which throws.
			return Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}
	}
}
