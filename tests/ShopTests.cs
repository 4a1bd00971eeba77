/*
 * Exercises the shop's stone purchase, stamina recovery, battle point and card box windows, along
 * with the mission select errors that lead into them. Tests open the shop from a JSON status, step
 * through windows with Call, which also advances the engine a second, and switch the fake store's
 * payment with Store.SetPaid. Restart then starts the same player again to check what the server
 * kept. Pending receipts in the prefs and PurchaseDataHolder's in-purchase flag are shared state
 * that the purchase tests check across restarts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using Xunit;

public class ShopTests : HostRun
{
	const string SHOP = "/MainPageController/uiRoot/ShopPrefab(Clone)";
	const string BUY = SHOP + "/shopPage/BuyStoneWindow(Clone)";
	const string MISSION = "/MainPageController/uiRoot/MIssionSelectPrefab(Clone)/missionList/missionScrollView/missionButtonPrefab(Clone)";

	static string Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
	}

	static void Call(string path, string method, string arg = null)
	{
		Device.Call(Device.Find(path), method, arg);
		// One second after every call lets requests and window changes settle before the next
		// step.
		Engine.Run(1);
	}

	/// <summary>A later start of the same player, on the page that a fresh process opens.</summary>
	void Restart()
	{
		PlayerStatus.pageStatus = PageStatus.Menu;
		StartPastTheTitle(server, 6);
	}

	void OpenShop(string userStatus)
	{
		StartAs(userStatus);
		Call("/MainPageController", "MoveToShop");
	}

	/// <summary>The stone window after the adult age bracket, with its packs listed.</summary>
	void OpenStoneList()
	{
		Call(SHOP, "BuyStoneButton");
		// "3" is the age bracket the stone list is asked for; the first test shows it is sent as
		// ageKind.
		Call(BUY, "SelectAge", "3");
	}

	[Fact]
	public void TheStoneShopAsksTheAgeListsThePacksAndTheStoreRefusesThePurchase()
	{
		OpenShop("{\"tutorialId\":0,\"stone\":3}");

		Call(SHOP, "BuyStoneButton");
		// Until an age is chosen, the window shows its age step and requests no list.
		Assert.Contains(BUY + "/selectAge\n", Screen());
		Assert.DoesNotContain("shop/stone/list", Calls());
		Call(BUY, "SelectAge", "3");
		Assert.Equal("3", server.Received.Last(r => r.Key == "shop/stone/list").Value["ageKind"]);
		var names = Device.Find(BUY + "/itemGrid").transform.Cast<Transform>().Select(t => t.Find("nameLabel").GetComponent<UILabel>().text);
		Assert.Equal(new[] { "特別パック ストーン130個", "ストーン125個", "ストーン25個" }, names);

		// The third pack, 25 stones, with the store unpaid: no result is sent and the stones stay
		// 3.
		Device.Click(Device.Find(BUY + "/itemGrid/itemPrefab(Clone)#3"));
		Engine.Run(1);
		Assert.Contains("/AlertPanel/alertLabel [購入できませんでした]", Screen());
		Assert.DoesNotContain("payment/result", Calls());
		Assert.Equal(3, PlayerStatus.stone);
		Assert.False(PurchaseDataHolder.InPurchase());

		// The adult bracket is not asked again; a pack that the phone's master table lacks (loaded before pack 2 was added) is left out.
		var rows = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "m_shop_stone.json"))).AsArray();
		rows.Remove(rows.First(r => (long)r["shopStoneId"] == 2));
		Master.ShopStone.Load(rows.ToJsonString());
		Call(BUY, "CancelButton");
		Call(SHOP, "BuyStoneButton");
		Assert.Contains(BUY + "/selectProduct\n", Screen());
		Assert.Equal(new[] { "特別パック ストーン130個", "ストーン25個" }, Device.Find(BUY + "/itemGrid").transform.Cast<Transform>().Select(t => t.Find("nameLabel").GetComponent<UILabel>().text));
	}

	[Fact]
	public void APurchaseThatTheStorePaysAddsItsStonesOnceAndAForgedOrUsedReceiptNone()
	{
		OpenShop("{\"tutorialId\":0,\"stone\":3}");
		OpenStoneList();

		// The finally resets the fake store even if the click throws, so later steps see an unpaid
		// store.
		Store.SetPaid(true);
		try {
			Device.Click(Device.Find(BUY + "/itemGrid/itemPrefab(Clone)#3"));
			Engine.Run(1);
		} finally {
			Store.SetPaid(false);
		}
		var receipt = server.Received.Last(r => r.Key == "payment/result").Value["receipt"];
		// 3 stones plus the 25-stone pack makes 28, shown in the header too.
		Assert.Equal(28, PlayerStatus.stone);
		var screen = Screen();
		Assert.Contains("/MainPageController/headerController/stoneNumberLabel [28]", screen);
		Assert.Contains("/AlertPanel/alertLabel [エヴァストーンを増やしました]", screen);
		Assert.False(PurchaseDataHolder.InPurchase());

		// The paid receipt again, then the product's id, put into the phone's prefs: each is sent at the next start and refused.
		foreach (var held in new[] { receipt, "com.example.eva.stone25" }) {
			PlayerPrefs.SetString("purchaseReceipt", held);
			var before = server.Received.Count;
			Restart();
			Assert.Contains("payment/result", Calls(before));
			Assert.Equal(28, PlayerStatus.stone);
			Assert.True(PurchaseDataHolder.InPurchase());
		}
	}

	[Fact]
	public void APaidPurchaseThatTheServerDidNotTakeIsRecheckedAtTheNextStart()
	{
		OpenShop("{\"tutorialId\":0,\"stone\":3}");
		OpenStoneList();

		// The server fails the next result once, so the paid purchase stays pending on the device.
		server.FailNext("payment/result", "{\"error\":{\"errorCode\":500,\"errorMessage\":\"busy\"}}");
		Store.SetPaid(true);
		try {
			Device.Click(Device.Find(BUY + "/itemGrid/itemPrefab(Clone)#2"));
			Engine.Run(1);
		} finally {
			Store.SetPaid(false);
		}
		Assert.True(PurchaseDataHolder.InPurchase());
		Call(BUY, "CancelButton");
		Call(SHOP, "BuyStoneButton");
		// With a pending receipt, the stone button opens the recheck window instead of the list.
		Assert.Contains(SHOP + "/shopPage/RecheckReceiptWindow(Clone)", Screen());

		var before = server.Received.Count;
		Restart();
		// At the next start the pending receipt is sent before login, and 3 plus the 125-stone
		// pack gives 128.
		Assert.Equal(new[] { "payment/result", "login" }, Calls(before).Where(api => api == "payment/result" || api == "login"));
		Assert.Equal(128, PlayerStatus.stone);
		Assert.False(PurchaseDataHolder.InPurchase());
	}

	[Fact]
	public void StaminaRecoveryTakesFiveStonesAndFillsStaminaAndNeedsThem()
	{
		// Stamina 3, with its recovery time set to now, and 7 stones.
		OpenShop("{\"tutorialId\":0,\"stone\":7,\"stamina\":3,\"staminaRecoveryTime\":" + Now() + "}");

		Call(SHOP, "CureActionPointButton");
		Call(SHOP + "/shopPage/CureActionPointWindow(Clone)", "CureButton");
		// Recovery costs five stones, 7 to 2, and fills stamina to its maximum, shown as 10/10.
		Assert.Equal(2, PlayerStatus.stone);
		Assert.Equal(PlayerStatus.maxStamina, PlayerStatus.stamina);
		Assert.Contains("/MainPageController/headerController/staminaLabel [10/10]", Screen());
		Call(SHOP + "/shopPage/CureActionPointWindow(Clone)", "CancelButton");
		Call(SHOP, "CureActionPointButton");
		// At full stamina the button only alerts, and no recovery window is created.
		Assert.Contains("/AlertPanel/alertLabel [行動力が最大です]", Screen());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<CureActionPointWindowController>());

		// A later start after a battle, with 2 stones: the server refuses and the stones are fetched again.
		server.SetUser(long.Parse(PlayerPrefs.GetString("evaUserId")), "{\"userStatus\":{\"stamina\":3,\"staminaRecoveryTime\":" + Now() + "}}");
		Restart();
		Call("/MainPageController", "MoveToShop");
		Call(SHOP, "CureActionPointButton");
		Call(SHOP + "/shopPage/CureActionPointWindow(Clone)", "CureButton");
		Assert.Contains("/ErrorPanel/errorMessage [ストーンが不足しています]", Screen());
		Assert.Equal("payment/stone", Calls().Last());
		Assert.Equal(3, PlayerStatus.stamina);
	}

	[Fact]
	public void TheBattlePointWindowTakesAStoneOnTheDevice()
	{
		OpenShop("{\"tutorialId\":0,\"stone\":7}");

		Call(SHOP, "CureButtlePointButton");
		Call(SHOP + "/shopPage/CureBattlePointWindow(Clone)", "CureButton");
		var screen = Screen();
		// 7 stones minus one shows 6; the recover button is gone once used.
		Assert.Contains(SHOP + "/shopPage/CureBattlePointWindow(Clone)/haveStoneNum [6個]", screen);
		Assert.DoesNotContain(SHOP + "/shopPage/CureBattlePointWindow(Clone)/cureButtlePointButton", screen);
		Assert.Equal(6, PlayerStatus.stone);
	}

	[Fact]
	public void CardBoxExpansionAddsFiveSlotsForFiveStonesUpToTheLimit()
	{
		// 195 slots with a limit of 200: one expansion of five reaches the limit, and 7 stones
		// become 2.
		OpenShop("{\"tutorialId\":0,\"stone\":7,\"maxCardNum\":195,\"maxCardExtension\":200}");

		Call(SHOP, "ExpandMaxCardNumButton");
		Call(SHOP + "/shopPage/ExpandMaxCardNumWindow(Clone)", "ExecuteExpand");
		var screen = Screen();
		Assert.Contains(SHOP + "/shopPage/ExpandMaxCardNumWindow(Clone)/maxCardNum [現在最大所持数 200]", screen);
		Assert.Contains(SHOP + "/shopPage/ExpandMaxCardNumWindow(Clone)/stoneNum [2個]", screen);
		Assert.Equal("shop/card/extension", Calls().Last());
		Assert.Equal(201, UnityEngine.Object.FindObjectOfType<CardIconHolder>().transform.Find("CardListCamera/CardListRoot/Grid").childCount);

		Call(SHOP + "/shopPage/ExpandMaxCardNumWindow(Clone)", "CancelButton");
		Call(SHOP, "ExpandMaxCardNumButton");
		Assert.Contains("/AlertPanel/alertLabel [所持可能カード枠が最大です]", Screen());
		Restart();
		// The restart shows the server kept both the new limit and the spent stones.
		Assert.Equal(200, PlayerStatus.maxCardNum);
		Assert.Equal(2, PlayerStatus.stone);
	}

	[Fact]
	public void MissionSelectsStaminaAndCardLimitErrorsOpenTheirShopWindows()
	{
		// Stamina 3 is too low to start the mission, so its error panel's first button opens the
		// stamina window.
		StartAs("{\"tutorialId\":0,\"stamina\":3,\"staminaRecoveryTime\":" + Now() + "}");
		Call("/MainPageController", "MoveToStageSelect");
		Call(MISSION, "Mission");
		Device.Click(Device.Find("/ErrorPanel/buttonRoot/errorButtonPrefab(Clone)"));
		Engine.Run(1);
		Assert.Contains(SHOP + "/shopPage/CureActionPointWindow(Clone)", Screen());

		// With maxCardNum 0, the stage select itself shows an error whose second button, labelled
		// for the shop, opens the expansion window.
		server.SetUser(long.Parse(PlayerPrefs.GetString("evaUserId")), "{\"userStatus\":{\"maxCardNum\":0}}");
		Restart();
		Call("/MainPageController", "MoveToStageSelect");
		Assert.Contains("/ErrorPanel/buttonRoot/errorButtonPrefab(Clone)#2/textLabel [ショップ]", Screen());
		Device.Click(Device.Find("/ErrorPanel/buttonRoot/errorButtonPrefab(Clone)#2"));
		Engine.Run(1);
		Assert.Contains(SHOP + "/shopPage/ExpandMaxCardNumWindow(Clone)", Screen());
	}
}
