/*
 * Start-up scene step: it initialises a tracking SDK handler, sends a conversion event through a
 * plugin, then loads the title scene.
 */
using UnityEngine;

public class PreTitleController : MonoBehaviour {

	void Start () {
		PartyTrackEventHandler.InitPartyTrackSDK();        
		CallFoxSDK();
		Application.LoadLevel("title");
	}

	void CallFoxSDK() {
		var client = Network.NetworkUtil.GetClient();
		long userId = client.userId;
		FoxPlugin.sendConversion("com.example.eva://");
	}
}
