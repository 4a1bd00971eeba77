// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass. There is no Java: a call goes to the stand-in of the Java class named, where there is one (the player's activity and intents here, the sign-in SDK's classes in stubs/Plugins/RalbenorSdk.cs); every other call returns the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// The Java classes that have a stand-in, by name: each answers a call of a method, or the read
		/// of a static field, on an object of the class or on the class itself (null for the default).
		/// </summary>
		static readonly Dictionary<string, Func<AndroidJavaObject, string, object[], object>> classes = Classes();

		static Dictionary<string, Func<AndroidJavaObject, string, object[], object>> Classes()
		{
			var all = new Dictionary<string, Func<AndroidJavaObject, string, object[], object>> {
				// The engine's player: its current activity, the app's.
				["com.unity3d.player.UnityPlayer"] = (self, name, args) => name == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : null,
				// The app's activity: its package, and the start of the activity that an intent names.
				["android.app.Activity"] = (self, name, args) => name == "getPackageName" ? "com.example.eva"
					: name == "startActivity" ? Java(((AndroidJavaObject)args[0]).fields.GetValueOrDefault("className") as string, null, "onCreate") : null,
				// An intent keeps the class of the activity that it starts.
				["android.content.Intent"] = (self, name, args) => {
					if (name == "setClassName") self.fields["className"] = args[1];
					return self;
				},
			};
			foreach (var pair in RalbenorSdk.Classes) all[pair.Key] = pair.Value;
			return all;
		}

		readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) { Java(className, this, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Java(className, this, methodName, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Java(className, null, methodName, args)); }
		public T GetStatic<T>(string fieldName) { return As<T>(Java(className, null, fieldName)); }
		public void Dispose() { }

		static object Java(string className, AndroidJavaObject self, string name, params object[] args)
		{
			Func<AndroidJavaObject, string, object[], object> javaClass;
			return className != null && classes.TryGetValue(className, out javaClass) ? javaClass(self, name, args) : null;
		}

		static T As<T>(object value) { return value is T ? (T)value : default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
