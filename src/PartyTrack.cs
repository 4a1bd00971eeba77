using UnityEngine;

/// <summary>
/// Each platform sends its own event IDs. Swapping the IDs between classes would credit events to
/// the wrong app.
/// </summary>
public class IOSPartyTrackEvent : PartyTrackEvent {

    public IOSPartyTrackEvent() {
    }
    // PartyTrack SDK start
    public void InitPartyTrackSDK() {
        Partytrack.start(0, "YOUR_PARTYTRACK_IOS_APP_KEY");
    }

    // invite event
    public void SendInviteSuccessEvent() {
        Partytrack.sendEvent(26904);
    }

    // purchaseEvent
    public void SendPurchaseSuccessEvent() {
        Partytrack.sendEvent(26906);
    }

    public void SendPassTutorial1() {
        Partytrack.sendEvent(26918);
    }

    public void SendPassTutorial2() {
        Partytrack.sendEvent(26919);
    }

    public void SendPassTutorial3() {
        Partytrack.sendEvent(26920);
    }

    public void SendPassTutorial4() {
        Partytrack.sendEvent(26921);
    }

    public void EndTutorial() {
        Partytrack.sendEvent(26922);
    }
}

public class AndroidPartyTrackEvent : PartyTrackEvent {

    public AndroidPartyTrackEvent() {
    }
    // PartyTrack SDK start
    public void InitPartyTrackSDK() {
        Partytrack.start(0, "YOUR_PARTYTRACK_ANDROID_APP_KEY");
    }

    // invite event
    public void SendInviteSuccessEvent() {
        Partytrack.sendEvent(26905);
    }

    // BillingFirst event
    public void SendPurchaseSuccessEvent() {
        Partytrack.sendEvent(26907);
    }

    // pass tutorial
    public void SendPassTutorial1() {
        Partytrack.sendEvent(26923);
    }

    public void SendPassTutorial2() {
        Partytrack.sendEvent(26924);
    }

    public void SendPassTutorial3() {
        Partytrack.sendEvent(26925);
    }

    public void SendPassTutorial4() {
        Partytrack.sendEvent(26926);
    }

    // complete tutorial
    public void EndTutorial() {
        Partytrack.sendEvent(26927);
    }
}

public class PartyTrackEventHandler {
	private static PartyTrackEvent _handler;

	/// <summary>
	/// Created lazily on first use as the variant of the platform built for. Only that instance's
	/// IDs are sent after that.
	/// </summary>
	private static PartyTrackEvent handler {
		get {
			if (_handler == null) {
#if UNITY_EDITOR
                _handler = new UnityEditorTarackEvent();
#elif UNITY_IPHONE
                _handler = new IOSPartyTrackEvent();
#else
                _handler = new AndroidPartyTrackEvent();
#endif
			}
			return _handler;
		}
	}
    // PartyTrack SDK start
    public static void InitPartyTrackSDK() {
        handler.InitPartyTrackSDK();
    }

    // invite event
    public static void SendInviteSuccessEvent() {
        handler.SendInviteSuccessEvent();
    }

    // purchaseEvent for quest stone
    public static void SendPurchaseSuccessEvent(Master.ShopStone s) {
        // The price is cast to double because sendPayment takes a double amount.
        Partytrack.sendPayment(s.itemName, 1, "JPY", (double)s.price);
        SendFirstPurchaseSuccessEvent();
    }

    // FirstBilling event
    public static void SendFirstPurchaseSuccessEvent() {
        handler.SendPurchaseSuccessEvent();
    }

    // pass tutorial
    public static void SendPassTutorial1() {
        handler.SendPassTutorial1();
    }

    public static void SendPassTutorial2() {
        handler.SendPassTutorial2();
    }

    public static void SendPassTutorial3() {
        handler.SendPassTutorial3();
    }

    public static void SendPassTutorial4() {
        handler.SendPassTutorial4();
    }

    // complete tutorial
    public static void SendEndTutorial() {
        handler.EndTutorial();
    }
}

/// <summary>
/// Every method does nothing, so calls made through this variant send nothing.
/// </summary>
public class UnityEditorTarackEvent : PartyTrackEvent {
    
    public UnityEditorTarackEvent() {
    }

    // PartyTrack SDK start
    public void InitPartyTrackSDK() {}

    // invite event
    public void SendInviteSuccessEvent() {}

    // purchaseEvent
    public void SendPurchaseSuccessEvent() {}

    // pass tutorial
    public void SendPassTutorial1() {}
    public void SendPassTutorial2() {}
    public void SendPassTutorial3() {}
    public void SendPassTutorial4() {}

    // complete tutorial
    public void EndTutorial() {}
}
