// Stand-in for the Unity engine: Resources (text files, prefab files naming components, blank art).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		static Object Load(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) return Prefab(path, file + ".prefab");
			if (type.IsAssignableFrom(typeof(TextAsset))) {
				foreach (string ext in new[] { ".txt", ".json" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
				return null;
			}
			// Art and sound: a blank placeholder.
			if (type != typeof(Object) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) {
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Engine.ResourcesPath, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
				.Select(n => Load<T>(path + "/" + n)).Where(o => o != null).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

		// A prefab file names the component types of its root, one a line; none makes a placeholder.
		// A line "a/b Type..." ("./a Type..." for a child of the root) makes the child at that path
		// (and the objects on the way, blank) with those components: the parts that the code finds
		// by name or walks, and a part that a later component's serialized field of that name takes.
		// A line "a/b field = c/d" ("." for the root) is a reference that the prefab holds: that field
		// of a/b's component takes c/d (Engine.Link), after every part is made. A line "a/b State 0.5
		// Method" is an animation event of a/b's Animator: its State clip sends Method to a/b at 0.5 s.
		static GameObject Prefab(string path, string file)
		{
			if (prefabs.TryGetValue(path, out GameObject cached) && cached != null) return cached;
			var go = new GameObject(Path.GetFileName(path), false);
			var made = Engine.BeginBatch();
			var links = new List<string[]>();
			foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0)) {
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 4 && words[2] == "=") {
					links.Add(words);
					continue;
				}
				GameObject target = words[0].Contains('/') ? Engine.Child(go, words[0].TrimStart('.', '/')) : go;
				if (words.Length == 4 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float time)) {
					target.GetComponent<Animator>().events.Add((words[1], time, words[3]));
					continue;
				}
				foreach (string name in words[0].Contains('/') ? words.Skip(1) : words) {
					Type type = Engine.FindType(name);
					if (type == null) Debug.LogError("Prefab " + path + ": no component type " + name);
					else Engine.Create(target, type, 0);
				}
			}
			foreach (string[] link in links)
				Engine.Link(link[0] == "." ? go : Engine.Child(go, link[0].TrimStart('.', '/')), link[1], link[3] == "." ? go : Engine.Child(go, link[3].TrimStart('.', '/')));
			Engine.EndBatch(made);
			go.placeholder = go.components.Count == 1 && go.transform.childCount == 0;
			prefabs[path] = go;
			return go;
		}
	}
}
