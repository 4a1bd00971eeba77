// Stand-in for the Unity engine's player loop: the state of the world and the frame that the host drives (not a Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, object[][]> Scenes = new Dictionary<string, object[][]>(StringComparer.OrdinalIgnoreCase);
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		// The device's touch during the current frame (Input and Physics read it).
		internal static GameObject touchTarget;
		internal static TouchPhase touchPhase;
		static GameObject nextTouchTarget;
		static TouchPhase nextTouchPhase;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Load> loads = new List<Load>();
		static List<MonoBehaviour> made;

		const float FrameTime = 1f / 30f;
		const int MaxDepth = 4;   // how deep serialized references are filled in
		const int ArraySize = 8;  // elements given to a serialized array

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float at, rate;
			internal int frame = Time.frameCount;
		}

		class Load
		{
			internal object[][] roots;
			internal bool additive;
			internal AsyncOperation op;
		}

		public static void Start(string dataPath)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.awoken) Send(mb, "OnApplicationQuit", null, false);
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loads.Clear();
			Resources.prefabs.Clear();
			made = null;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			touchTarget = nextTouchTarget = null;
			Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.LoadFrom(dataPath);
		}

		public static void Touch(GameObject target, TouchPhase phase)
		{
			nextTouchTarget = target;
			nextTouchPhase = phase;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			// A call between frames (the device's) belongs to the last frame, as the routines that it starts do.
			Loads();
			touchTarget = nextTouchTarget;
			touchPhase = nextTouchPhase;
			nextTouchTarget = null;
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;

			foreach (MonoBehaviour mb in Behaviours())
				if (mb.awoken && !mb.started && mb.enabled && Live(mb)) {
					mb.started = true;
					Send(mb, "Start", null, false);
				}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Live(mb)) Send(mb, "Update", null, false);
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.at > Time.time || inv.frame == Time.frameCount || !invokes.Contains(inv)) continue;
				if (inv.rate < 0) invokes.Remove(inv);
				else inv.at += inv.rate;
				Send(inv.owner, inv.method, null, false);
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (Alive(co) && co.Ready) co.Step();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Animator a in go.components.OfType<Animator>().ToArray())
						if (a.enabled) a.Advance(Time.deltaTime);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Live(mb)) Send(mb, "LateUpdate", null, false);
			foreach (Coroutine co in coroutines.ToArray())
				if (Alive(co) && co.AtEndOfFrame) co.Step();

			foreach (var pair in destroyQueue.ToArray())
				if (pair.Value <= Time.time) {
					destroyQueue.Remove(pair);
					DestroyNow(pair.Key);
				}
			Loads();
			touchTarget = null;
		}

		// Scenes load at the end of the frame in which they were asked for.
		static void Loads()
		{
			foreach (Load load in loads.ToArray()) {
				if (!load.op.allowSceneActivation) { load.op.progress = 0.9f; continue; }
				loads.Remove(load);
				LoadScene(load);
			}
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.go.activeInHierarchy; }

		// A coroutine stops with its object.
		static bool Alive(Coroutine co)
		{
			if (co.stopped) return false;
			if (co.owner.destroyed || !co.owner.go.activeInHierarchy) {
				coroutines.Remove(co);
				return false;
			}
			return true;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			var op = new AsyncOperation();
			string key = Scenes.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			if (key == null) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			loads.Add(new Load { roots = Scenes[key], additive = additive, op = op });
			return op;
		}

		static void LoadScene(Load load)
		{
			if (!load.additive)
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parentT == null && !go.keep) DestroyNow(go);
			// An entry is a root object named after its first component, or, led by a path
			// ("root/child"), the object of that name that the code finds by it.
			var batch = BeginBatch();
			var made = new List<GameObject>();
			foreach (object[] entry in load.roots) {
				Type[] types = entry.OfType<Type>().ToArray();
				GameObject go;
				if (entry.Length > 0 && entry[0] is string path) {
					string[] names = path.Split(new[] { '/' }, 2);
					go = made.FirstOrDefault(r => r.name == names[0]);
					if (go == null) made.Add(go = new GameObject(names[0], true));
					if (names.Length > 1) go = Child(go, names[1]);
				}
				else made.Add(go = new GameObject(types.Length > 0 ? types[0].Name : "GameObject", true));
				foreach (Type type in types) Create(go, type, 0);
			}
			EndBatch(batch);
			load.op.progress = 1f;
			load.op.isDone = true;
		}

		// The object at that path below the root, made blank (and those on the way) if missing; one
		// named as a prefab is a prefab, out of the scene.
		public static GameObject Child(GameObject root, string path)
		{
			Transform t = root.transform;
			foreach (string name in path.Split('/')) {
				Transform next = t.Find(name);
				if (next == null) {
					bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
					next = new GameObject(name, t.go.inScene && !prefab) { prefab = prefab }.transform;
					next.Attach(t);
				}
				t = next;
			}
			return t.gameObject;
		}

		// Messages, by reflection: the method of that name that takes no argument (or the one argument given).
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo Method(Type type, string name, object value, bool hasArg)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found)) {
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
				methods[(type, name)] = found = list.ToArray();
			}
			MethodInfo none = found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (!hasArg) return none ?? found.FirstOrDefault();
			foreach (MethodInfo m in found) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			return none;
		}

		// Calls the method; what it returns is handed back (a coroutine is not started).
		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			Call(mb, name, value, value != null, out object result);
			return result;
		}

		static bool Call(MonoBehaviour mb, string name, object value, bool hasArg, out object result)
		{
			result = null;
			MethodInfo m = Method(mb.GetType(), name, value, hasArg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		// Sends a message; a method that returns IEnumerator runs as a coroutine, as Start may.
		internal static bool Send(MonoBehaviour mb, string name, object value, bool hasArg)
		{
			if (!Call(mb, name, value, hasArg, out object result)) return false;
			if (result is IEnumerator routine && !mb.destroyed) mb.StartCoroutine(routine);
			return true;
		}

		// Creation: components made in a batch wake (Awake, OnEnable) when the batch ends.
		internal static List<MonoBehaviour> BeginBatch()
		{
			var outer = made;
			made = new List<MonoBehaviour>();
			return outer;
		}

		internal static void EndBatch(List<MonoBehaviour> outer)
		{
			var mine = made;
			made = outer;
			foreach (MonoBehaviour mb in mine) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.awoken || !mb.go.inScene || !mb.go.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake", null, false);
			if (mb.enabled && Live(mb)) Send(mb, "OnEnable", null, false);
		}

		// A component comes with the components it requires, as the engine adds them.
		internal static Component Create(GameObject go, Type type, int depth)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!go.components.Any(x => r.type.IsInstanceOfType(x)) && !r.type.IsAbstract) Create(go, r.type, depth);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) made.Add(mb);
			Fill(c, go, depth);
			return c;
		}

		// An object that became active wakes or is enabled; one that went inactive is disabled and its coroutines stop.
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || !go.inScene) return;
			foreach (GameObject g in Below(go))
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) {
					if (mb.destroyed) continue;
					if (now) {
						if (!mb.awoken) Wake(mb);
						else if (mb.enabled) Send(mb, "OnEnable", null, false);
					}
					else {
						if (mb.awoken && mb.enabled) Send(mb, "OnDisable", null, false);
						mb.StopAllCoroutines();
					}
				}
		}

		// The object and the descendants whose own active flag is set.
		static IEnumerable<GameObject> Below(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					foreach (GameObject g in Below(child.gameObject)) yield return g;
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go) {
				bool active = go.activeInHierarchy;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Die(mb, active);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.Attach(null);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c) {
				if (c is Transform) return;
				if (c is MonoBehaviour mb) Die(mb, c.go.activeInHierarchy);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Die(MonoBehaviour mb, bool active)
		{
			if (mb.awoken && active && mb.enabled) Send(mb, "OnDisable", null, false);
			if (mb.awoken) Send(mb, "OnDestroy", null, false);
			mb.StopAllCoroutines();
			mb.CancelInvoke();
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name);
				if (t == null) {
					try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
					catch (ReflectionTypeLoadException) { }
				}
				if (t != null) return t;
			}
			return null;
		}

		// Serialized fields: public or [SerializeField], not static, readonly or [NonSerialized], of a type the engine keeps.
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Kept(f.FieldType, true)));
			return fieldCache[type] = list.ToArray();
		}

		static bool Kept(Type t, bool allowCollection)
		{
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
				return allowCollection && (!t.IsArray || t.GetArrayRank() == 1) && Kept(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], false);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return !t.IsGenericType;
			return SerializableClass(t);
		}

		static bool SerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		// What a scene's deserialisation gives each null serialized field (see DESIGN.md).
		static void Fill(object target, GameObject owner, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType())) {
				if (f.GetValue(target) != null) continue;
				Type ft = f.FieldType;
				object value;
				if (ft.IsArray) {
					Type et = ft.GetElementType();
					// Plain values (colours, rectangles, numbers): the fixed number of default values.
					if (et.IsValueType) value = Array.CreateInstance(et, ArraySize);
					// Elements that the engine would invent none of: an empty array, as a scene saves one.
					else if (Make(et, owner, null, depth, true) == null) value = Array.CreateInstance(et, 0);
					else {
						var array = Array.CreateInstance(et, ArraySize);
						for (int i = 0; i < ArraySize; i++) array.SetValue(Make(et, owner, f.Name + i, depth, false), i);
						value = array;
					}
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
				else value = Part(ft, owner, f.Name) ?? Make(ft, owner, f.Name, depth, false);
				if (value != null) f.SetValue(target, value);
			}
		}

		// A plain value that a saved scene holds (a count, a name format): the serialized field of that
		// name, on the object's first component that has one, takes it.
		public static void Value(GameObject owner, string name, object value)
		{
			foreach (Component c in owner.components) {
				FieldInfo f = SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == name);
				if (f == null) continue;
				f.SetValue(c, value);
				return;
			}
			Debug.LogError("Value: no serialized field " + name + " on " + owner.name);
		}

		// A reference that a saved scene or prefab holds: the serialized field of that name, on the
		// owner's first component that has one, takes the target (the object, its component of the
		// field's type, or none); the part that the engine made for the field goes.
		public static void Link(GameObject owner, string name, GameObject target)
		{
			foreach (Component c in owner.components) {
				FieldInfo f = SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == name);
				if (f == null) continue;
				object made = f.GetValue(c);
				f.SetValue(c, target == null || f.FieldType == typeof(GameObject) ? target : (object)target.components.FirstOrDefault(x => f.FieldType.IsInstanceOfType(x)));
				GameObject part = made as GameObject ?? (made as Component)?.go;
				if (part != null && part != target && part.name == name && part.transform.parentT == owner.transform) DestroyNow(part);
				return;
			}
			Debug.LogError("Link: no serialized field " + name + " on " + owner.name);
		}

		// The part of the field's name that the prefab already holds (a child of that name, with a component of the field's type).
		static object Part(Type t, GameObject owner, string name)
		{
			Transform child = owner.transform.Find(name);
			if (child == null) return null;
			if (t == typeof(GameObject)) return child.gameObject;
			return typeof(Component).IsAssignableFrom(t) ? child.gameObject.components.FirstOrDefault(c => t.IsInstanceOfType(c)) : null;
		}

		// A new value of that type, or null if the engine would invent none; probe only answers whether it would.
		static object Make(Type t, GameObject owner, string name, int depth, bool probe)
		{
			if (t == typeof(string)) return "";
			bool child = t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
			if (child) {
				if (probe) return t;
				if (depth >= MaxDepth) return null;
				// A GameObject field named as a prefab holds an asset: not in the scene, as its instances are.
				bool prefab = t == typeof(GameObject) && name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
				var go = new GameObject(name, owner.inScene && !prefab) { prefab = prefab };
				go.transform.Attach(owner.transform);
				if (t == typeof(GameObject)) {
					go.placeholder = true;
					return go;
				}
				if (t == typeof(Transform)) return go.transform;
				return Create(go, t, depth + 1);
			}
			if (typeof(Object).IsAssignableFrom(t)) {
				if (t.IsAbstract || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
				if (probe) return t;
				var asset = (Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			if (SerializableClass(t)) {
				if (probe) return t;
				if (depth >= MaxDepth) return null;
				object o = Activator.CreateInstance(t);
				Fill(o, owner, depth + 1);
				return o;
			}
			return null;
		}

		// Instantiate: the same objects, components and serialized values; references into the original map to the copy.
		internal static void Clone(GameObject original, Dictionary<Object, Object> map)
		{
			var batch = BeginBatch();
			GameObject copy = Shell(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
			EndBatch(batch);
		}

		static GameObject Shell(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name, parent == null || (parent.go.inScene && !original.prefab)) { tag = original.tag, layer = original.layer };
			go.placeholder = original.placeholder;
			go.prefab = original.prefab && parent != null;
			go.activeSelfFlag = original.activeSelfFlag;
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			go.transform.Attach(parent);
			foreach (Component c in original.components) {
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = go;
				go.components.Add(nc);
				if (nc is MonoBehaviour mb) made.Add(mb);
				map[c] = nc;
			}
			foreach (Transform child in original.transform.children) Shell(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			if (from is Behaviour b) ((Behaviour)to).on = b.on;
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				// The engine's own components keep all their state; scripts their serialized fields.
				IEnumerable<FieldInfo> fields = t.Namespace == "UnityEngine" && from is Component
					? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					: SerializedFields(t).Where(f => f.DeclaringType == t);
				foreach (FieldInfo f in fields) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (depth > 7) return v;
			if (v is Array a) {
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map, depth + 1));
				return copy;
			}
			if (SerializableClass(v.GetType())) {
				object copy = Activator.CreateInstance(v.GetType());
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
