// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved as playerprefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string folder;

		internal static void LoadFrom(string dataFolder)
		{
			folder = dataFolder;
			prefs.Clear();
			string path = Path.Combine(folder, "playerprefs.json");
			if (!File.Exists(path)) return;
			foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject()) {
				prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
			}
		}

		public static void Save()
		{
			if (folder == null) return;
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "playerprefs.json"), JsonSerializer.Serialize(prefs));
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		/// <summary>
		/// Each set writes the file at once; Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetString(string key, string value) { prefs[key] = value; Save(); }
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
	}
}
