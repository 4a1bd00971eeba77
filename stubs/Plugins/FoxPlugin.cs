// Stand-in for the Fox tracking SDK: logs each call.
using UnityEngine;

public static class FoxPlugin
{
	public static void sendConversion(string url) { Debug.Log("FoxPlugin.sendConversion(" + url + ")"); }
	public static void sendStartSession() { Debug.Log("FoxPlugin.sendStartSession()"); }
	public static void sendEndSession() { Debug.Log("FoxPlugin.sendEndSession()"); }
	public static void sendLtv(int id) { Debug.Log("FoxPlugin.sendLtv(" + id + ")"); }
}
