/// <summary>
/// The shop window that ShopController opens by itself on its next Show. NoWindow is the default
/// of the static field, so it must stay 0.
/// </summary>
public enum ShopWindow
{
	NoWindow = 0,
	BuyStone,
	ExpandCardNum,
	StaminaRecovery
}
