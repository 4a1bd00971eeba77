// Stand-in for the app store: it answers every purchase as not paid; only a test's own call to SetPaid makes it answer paid.
using System;

/// <summary>
/// The device's store. A purchase is answered at once, through onPaid or onFailed.
/// </summary>
public static class Store
{
	static bool paid;

	/// <summary>
	/// For tests only: makes the store answer the purchases that follow as paid (or not).
	/// </summary>
	public static void SetPaid(bool value)
	{
		paid = value;
	}

	/// <summary>
	/// Buys one product. When paid, onPaid gets the purchase's receipt and signature (this store
	/// signs nothing, so the signature is empty); otherwise onFailed gets the reason.
	/// </summary>
	public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed)
	{
		if (!paid) {
			onFailed("Store: " + productId + " was not paid.");
			return;
		}
		onPaid(productId, string.Empty);
	}
}
