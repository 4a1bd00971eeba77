using UnityEngine;

/// <summary>
/// Keeps a purchase that the store has paid but the server has not yet verified, across restarts,
/// so its stones are not lost. An empty receipt means none is held.
/// </summary>
public static class PurchaseDataHolder
{
	const string STONE_KEY = "purchaseShopStoneId";
	const string RECEIPT_KEY = "purchaseReceipt";
	const string SIGNATURE_KEY = "purchaseSignature";

	public static long shopStoneId
	{
		get { return long.Parse(PlayerPrefs.GetString(STONE_KEY, "0")); }
	}

	public static string receipt
	{
		get { return PlayerPrefs.GetString(RECEIPT_KEY, string.Empty); }
	}

	public static string signature
	{
		get { return PlayerPrefs.GetString(SIGNATURE_KEY, string.Empty); }
	}

	public static bool InPurchase()
	{
		return receipt != string.Empty;
	}

	public static void Hold(long stoneId, string receipt, string signature)
	{
		PlayerPrefs.SetString(STONE_KEY, stoneId.ToString());
		PlayerPrefs.SetString(RECEIPT_KEY, receipt);
		PlayerPrefs.SetString(SIGNATURE_KEY, signature);
	}

	public static void Clear()
	{
		Hold(0, string.Empty, string.Empty);
	}
}
