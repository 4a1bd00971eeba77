/// <summary>
/// Tracking calls for SDK setup, invites, purchases, four tutorial steps and the tutorial's end.
/// </summary>
public interface PartyTrackEvent
{
    void InitPartyTrackSDK();

    void SendInviteSuccessEvent();

    void SendPurchaseSuccessEvent();

    void SendPassTutorial1();

    void SendPassTutorial2();

    void SendPassTutorial3();

    void SendPassTutorial4();

    void EndTutorial();
}
