// Stand-in for the SmartBeat crash-reporting SDK: logs each call.
namespace SmartBeat
{
	/// <summary>
	/// Unlike the real SDK, nothing is captured or reported.
	/// </summary>
	public static class SmartBeat
	{
		public static void init(string appKey, bool enabled) { UnityEngine.Debug.Log("SmartBeat.init(" + appKey + ", " + enabled + ")"); }
		public static void enableLog() { UnityEngine.Debug.Log("SmartBeat.enableLog()"); }
		public static void enableDebugLog(string tag) { UnityEngine.Debug.Log("SmartBeat.enableDebugLog(" + tag + ")"); }
		public static void enableLogRedirect(string tag) { UnityEngine.Debug.Log("SmartBeat.enableLogRedirect(" + tag + ")"); }
		public static void onPause(bool pause) { UnityEngine.Debug.Log("SmartBeat.onPause(" + pause + ")"); }
		public static void setUserId(string userId) { UnityEngine.Debug.Log("SmartBeat.setUserId(" + userId + ")"); }
	}
}
