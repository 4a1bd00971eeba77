// Stand-in for the phone: the touch screen and display that the commands from standard input work.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public class Device
	{
		readonly TextWriter output;

		public Device(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>
		/// One command: wait S, show, click PATH, drag PATH PATH..., call PATH METHOD [ARG...], type PATH TEXT.
		/// </summary>
		public void Run(string line)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return;
			}
			try {
				Command(words, line);
			} catch (Exception e) {
				output.WriteLine(line + ": " + (e.InnerException ?? e).Message);
			}
		}

		void Command(string[] words, string line)
		{
			switch (words[0]) {
			case "wait":
				Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				Show();
				break;
			case "click":
				Click(Find(string.Join(" ", words.Skip(1))));
				break;
			case "drag":
				var path = new System.Collections.Generic.List<GameObject>();
				for (var i = 1; i < words.Length;) {
					path.Add(TakePath(words, ref i, true));
				}
				Drag(path.ToArray());
				break;
			case "call":
				var at = 1;
				var go = TakePath(words, ref at, false);
				Call(go, words[at], words.Length > at + 1 ? string.Join(" ", words.Skip(at + 1)) : null);
				break;
			case "type":
				var next = 1;
				var input = TakePath(words, ref next, false);
				TypeText(input, string.Join(" ", words.Skip(next)));
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
			}
		}

		/// <summary>
		/// The path that starts at words[at] (a name may hold spaces, as "UI Root" does): the
		/// longest run of words that names an active object, ending before a word that starts
		/// another path when paths follow; at moves past it.
		/// </summary>
		static GameObject TakePath(string[] words, ref int at, bool pathsFollow)
		{
			for (var end = words.Length; end > at + 1; end--) {
				if (pathsFollow && end < words.Length && !words[end].StartsWith("/")) {
					continue;
				}
				var path = string.Join(" ", words, at, end - at);
				if (Exists(path)) {
					at = end;
					return Find(path);
				}
			}
			return Find(words[at++]);
		}

		static bool Exists(string path)
		{
			try {
				Find(path);
				return true;
			} catch (ArgumentException) {
				return false;
			}
		}

		/// <summary>
		/// An active object by the path that show prints: "/root/child", where "name#k" is the k-th
		/// active child of that name.
		/// </summary>
		public static GameObject Find(string path)
		{
			var go = path.Contains('#') ? null : GameObject.Find(path);
			if (go == null && path.StartsWith("/")) {
				go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => PathOf(g.transform) == path);
			}
			if (go == null) {
				throw new ArgumentException("no active object " + path);
			}
			return go;
		}

		/// <summary>
		/// The screen: each active object by path, with the text of its labels and inputs.
		/// </summary>
		public void Show()
		{
			foreach (var line in UnityEngine.Object.FindObjectsOfType<Transform>().Select(Describe).OrderBy(l => l, StringComparer.Ordinal)) {
				output.WriteLine(line);
			}
		}

		static string Describe(Transform t)
		{
			var line = PathOf(t);
			// GetComponents, since a blank object that the engine made would be given what GetComponent asks for.
			foreach (var sprite in t.GetComponents<UISprite>().Where(s => s.spriteName != "")) {
				line += " <" + sprite.spriteName + ">";
			}
			foreach (var texture in t.GetComponents<UITexture>().Where(x => x.mainTexture != null && x.mainTexture.name != "")) {
				line += " <" + texture.mainTexture.name + ">";
			}
			foreach (var button in t.GetComponents<UIButton>().Where(b => !b.isEnabled)) {
				line += " (disabled)";
			}
			foreach (var label in t.GetComponents<UILabel>()) {
				line += " [" + label.text + "]";
			}
			foreach (var input in t.GetComponents<UIInput>()) {
				line += " {" + input.value + "}";
			}
			return line;
		}

		/// <summary>The path of the object; the second and later active siblings of one name are "name#2", "name#3"...</summary>
		public static string PathOf(Transform t)
		{
			var siblings = t.parent == null
				? UnityEngine.Object.FindObjectsOfType<Transform>().Where(s => s.parent == null)
				: t.parent.Cast<Transform>().Where(s => s.gameObject.activeInHierarchy);
			var k = siblings.TakeWhile(s => s != t).Count(s => s.name == t.name) + 1;
			var name = k == 1 ? t.name : t.name + "#" + k;
			return t.parent == null ? "/" + name : PathOf(t.parent) + "/" + name;
		}

		/// <summary>A tap: the finger goes down on the object in one frame and comes up in the next.</summary>
		public static void Click(GameObject go)
		{
			Engine.Touch(go, TouchPhase.Began);
			Engine.Frame();
			Engine.Touch(go, TouchPhase.Ended);
			Engine.Frame();
		}

		/// <summary>The finger goes down on the first object, moves over each next one a frame each, and lifts on the last.</summary>
		public static void Drag(GameObject[] path)
		{
			Engine.Touch(path[0], TouchPhase.Began);
			Engine.Frame();
			foreach (var go in path.Skip(1)) {
				Engine.Touch(go, TouchPhase.Moved);
				Engine.Frame();
			}
			Engine.Touch(path[path.Length - 1], TouchPhase.Ended);
			Engine.Frame();
		}

		/// <summary>
		/// A method of a component of the object, as a wired button calls a public one or an
		/// animation event reaches one of any access by its name; or the app's pause or resume
		/// (OnApplicationPause), as the phone sends it.
		/// </summary>
		public static void Call(GameObject go, string method, string arg)
		{
			foreach (var component in go.GetComponents<Component>()) {
				var methods = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.Where(m => m.Name == method).OrderBy(m => !m.IsPublic).ToArray();
				// One argument is the rest of the line; a method of several takes a word each.
				var words = arg == null ? new string[0] : new[] { arg };
				var info = methods.FirstOrDefault(m => m.GetParameters().Length == words.Length);
				if (info == null && arg != null) {
					words = arg.Split(' ');
					info = methods.FirstOrDefault(m => m.GetParameters().Length == words.Length);
				}
				if (info == null) {
					continue;
				}
				var args = info.GetParameters().Select((p, i) => Convert.ChangeType(words[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				info.Invoke(component, args);
				Engine.Frame();
				return;
			}
			throw new ArgumentException("no method " + method + " on " + PathOf(go.transform));
		}

		/// <summary>The text goes into the input and is submitted.</summary>
		public static void TypeText(GameObject go, string text)
		{
			var input = go.GetComponents<UIInput>().FirstOrDefault();
			if (input == null) {
				throw new ArgumentException("no UIInput on " + PathOf(go.transform));
			}
			input.value = text;
			EventDelegate.Execute(input.onSubmit);
			Engine.Frame();
		}
	}
}
