// Stand-in for the Unity engine: Object, the base of everything the engine keeps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal bool destroyed;
		string objectName = "";
		int id = ++lastId;

		public int GetInstanceID() { return id; }

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			// Marks the root of the given object's hierarchy to be kept, where Unity, given an
			// object that has a parent, only warns and keeps nothing.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? (original is Component c ? c.gameObject : null);
			if (go == null) {
				// A null original throws NullReferenceException here, where Unity throws
				// ArgumentException; the copy also keeps the name without the " (Clone)" Unity
				// adds.
				var copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Engine.Clone(go, map);
			return map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}
}
