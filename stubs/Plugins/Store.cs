// Stand-in for the app store: it answers every purchase as not paid; only a test's own call to SetPaid makes it answer paid, with a new receipt each time.
using System;
using System.Collections.Generic;

/// <summary>
/// The device's store. A purchase is answered at once, through onPaid or onFailed.
/// </summary>
public static class Store
{
	static bool paid;

	// Each receipt that the store issued, with the product that it paid for.
	static readonly Dictionary<string, string> receipts = new Dictionary<string, string>();

	/// <summary>
	/// For tests only: makes the store answer the purchases that follow as paid (or not).
	/// </summary>
	public static void SetPaid(bool value)
	{
		paid = value;
	}

	/// <summary>
	/// Buys one product. When paid, onPaid gets the purchase's new receipt and its signature (this
	/// store signs nothing, so the signature is empty); otherwise onFailed gets the reason.
	/// </summary>
	public static void Purchase(string productId, Action<string, string> onPaid, Action<string> onFailed)
	{
		if (!paid) {
			onFailed("Store: " + productId + " was not paid.");
			return;
		}
		var receipt = Guid.NewGuid().ToString("N");
		lock (receipts) {
			receipts[receipt] = productId;
		}
		onPaid(receipt, string.Empty);
	}

	/// <summary>
	/// The store's check of a receipt, as a game server asks it: the product that the receipt paid
	/// for, or null for a receipt that the store did not issue.
	/// </summary>
	public static string ProductOf(string receipt)
	{
		string productId;
		lock (receipts) {
			return receipt != null && receipts.TryGetValue(receipt, out productId) ? productId : null;
		}
	}
}
