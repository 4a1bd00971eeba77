/// <summary>
/// Told by BuyStoneWindowScript when the stone purchase window is cancelled or a purchase has
/// been paid and verified.
/// </summary>
public interface IPurchaseEventListener
{
	void OnCancel();
	void OnSuccess();
}
