using Master;
using Network;
using System.Collections;
using UnityEngine;

/// <summary>
/// Buys stone packs through the app store. A paid purchase is held in PurchaseDataHolder until the
/// server has verified its receipt (payment/result) and sent the new stone count.
/// </summary>
public class PurchaseController : SingletonMonoBehaviour<PurchaseController>
{
	// True while the player waits for a purchase behind the loading popup; false for the
	// check in the background.
	bool byPlayer;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Sends a purchase held from an earlier run to the server again, in the background.
	/// </summary>
	public void CheckPeyment()
	{
		if (PurchaseDataHolder.InPurchase()) {
			byPlayer = false;
			VerifyReceipt();
		}
	}

	/// <summary>
	/// Stops a background check still running, so the shop decides from the purchase held now.
	/// </summary>
	public void EndCheckPayment()
	{
		if (!byPlayer) {
			StopAllCoroutines();
		}
	}

	public void StartPurchase(ShopStone stone)
	{
		byPlayer = true;
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
		Store.Purchase(stone.productId, (receipt, signature) => {
			PurchaseDataHolder.Hold(stone.shopStoneId, receipt, signature);
			VerifyReceipt();
		}, error => {
			Debug.Log(error);
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
			AlertPanel.Instance.Show("購入できませんでした");
		});
	}

	/// <summary>
	/// The server reported a stone count other than the client's (error 3901); the count is
	/// fetched again.
	/// </summary>
	public void UpdateStone()
	{
		ApiClient client = NetworkUtil.GetClient();
		IRequest api = client.MakeRequest("payment/stone", true);
		api.onSuccess = OnUpdateStone;
		StartCoroutine(api.Connect());
	}

	void VerifyReceipt()
	{
		ApiClient client = NetworkUtil.GetClient();
		PaymentResultParam param = new PaymentResultParam(PurchaseDataHolder.receipt, PurchaseDataHolder.signature);
		IRequest api = client.MakeRequest("payment/result", param);
		api.onSuccess = OnVerifyReceipt;
		api.onFail = OnFailVerifyReceipt;
		StartCoroutine(api.Connect());
	}

	void OnVerifyReceipt(IDictionary response)
	{
		IDictionary verify = (IDictionary)response["verifyReceiptResult"];
		PlayerStatus.UpdateByJson((IDictionary)verify["userStatus"]);
		PartyTrackEventHandler.SendPurchaseSuccessEvent(ShopStone.Find(PurchaseDataHolder.shopStoneId));
		PurchaseDataHolder.Clear();
		if (!byPlayer) {
			return;
		}
		byPlayer = false;
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		FindObjectOfType<BuyStoneWindowScript>().SuccessPayment();
	}

	// The purchase stays held, to be sent again on the next check.
	void OnFailVerifyReceipt()
	{
		if (byPlayer) {
			byPlayer = false;
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		}
	}

	void OnUpdateStone(IDictionary response)
	{
		IDictionary stone = (IDictionary)response["paymentStone"];
		PlayerStatus.UpdateByJson((IDictionary)stone["userStatus"]);
	}
}
