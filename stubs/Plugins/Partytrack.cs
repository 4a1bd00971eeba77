// Stand-in for the Partytrack install-tracking SDK: logs each call.
using UnityEngine;

/// <summary>
/// Nothing is sent, unlike the real SDK.
/// </summary>
public static class Partytrack
{
	public static void start(int appId, string appKey) { Debug.Log("Partytrack.start(" + appId + ", " + appKey + ")"); }
	public static void sendEvent(int eventId) { Debug.Log("Partytrack.sendEvent(" + eventId + ")"); }
	public static void sendPayment(string itemName, int itemNum, string currency, double amount)
	{
		Debug.Log("Partytrack.sendPayment(" + itemName + ", " + itemNum + ", " + currency + ", " + amount + ")");
	}
}
