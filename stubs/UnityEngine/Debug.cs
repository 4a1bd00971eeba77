// Stand-in for the Unity engine: Debug (one console line per message) and UnityException.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		static void Write(string kind, object message)
		{
			Console.WriteLine(kind + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " "));
		}
	}

	public class UnityException : Exception { }
}
