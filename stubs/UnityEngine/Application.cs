// Stand-in for the Unity engine: Application (level loading, paths, URLs).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get; internal set; }

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }

		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }

		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.QueueLoad(name, true); }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		// The engine's own licence check: this stand-in holds no licence.
		public static bool HasProLicense() { return false; }
	}
}
