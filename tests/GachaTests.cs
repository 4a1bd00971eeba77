/*
 * Drives the gacha page of a booted game by calling its buttons by name. Each test starts a player
 * with the given stones, friend points and card box size, then opens the page with OpenGachaPage.
 * Draw presses a page button and then the confirm window's draw button, and runs the engine long
 * enough for the effect scene to reach the result window, so it only works once the page is open.
 * Results are read from the screen, from PlayerStatus, and from the gachaId of each gacha/result
 * request the server received, in order.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class GachaTests : HostRun
{
	/// <summary>
	/// Scene path of the page's prefab; CONFIRM and the result windows hang under it.
	/// </summary>
	const string PAGE = "/MainPageController/uiRoot/GachaPrefab(Clone)";
	const string CONFIRM = PAGE + "/confirmWindow";

	void OpenGachaPage(string userStatus)
	{
		StartAs(userStatus);
		Device.Call(Device.Find("/MainPageController"), "MoveToGacha", null);
		// Two seconds let the page build before its objects are looked up.
		Engine.Run(2);
	}

	/// <summary>A page button, the confirm window's draw button, then the effect scene up to the result window.</summary>
	void Draw(string button)
	{
		Device.Call(Device.Find(PAGE), button, null);
		Device.Call(Device.Find(CONFIRM), "GachaButton", null);
		Engine.Run(25);
	}

	string[] DrawnGachaIds()
	{
		// One id per draw, in the order the server received them; requests to other endpoints are
		// skipped.
		return server.Received.Where(r => r.Key == "gacha/result").Select(r => r.Value["gachaId"]).ToArray();
	}

	[Fact]
	public void GachaPageShowsThePointsTheFirstDrawOffersAndTheRecommendations()
	{
		OpenGachaPage("{\"tutorialId\":0,\"stone\":100,\"friendPoint\":200}");

		var screen = Screen();
		Assert.Contains(PAGE + "/stoneNumLabel [100 個]", screen);
		Assert.Contains(PAGE + "/friendPointLabel [200 FP]", screen);
		// The footer's badge counts the friend draws: one at 200 points.
		Assert.Contains("/MainPageController/FooterFrame/gachaNum [1]\n/MainPageController/FooterFrame/gachaNumIcon\n", screen);
		// Before the first multi stone draw, its button shows the NEW sprite; after that draw it
		// shows the plain one.
		Assert.Contains(PAGE + "/evaStoneGacha/multiGachaMessage <gacha_btn_NEWkakin11>", screen);
		Assert.Contains(PAGE + "/evaStoneGacha/singleGachaMessage\n", screen);
		Assert.Contains(PAGE + "/multiFriendButton/singleFriendGachaButton\n", screen);
		// 200 points make only one friend draw, so the multi friend button is off.
		Assert.Contains(PAGE + "/multiFriendButton/uiButton (disabled)", screen);
		Assert.Equal(2, Device.Find(PAGE + "/recommendImageController/content").transform.childCount);

		Device.Click(Device.Find(PAGE + "/recommendationButton"));
		Assert.Contains("/webview/gacha/recommend?", Object.FindObjectOfType<WebViewObject>().url);
		// The recommendation page is opened in the webview for gacha 1.
		Assert.EndsWith("&gachaId=1", Object.FindObjectOfType<WebViewObject>().url);
	}

	[Fact]
	public void StoneDrawsTakeTheFirstSalePriceThenTheFullPriceAndPutTheCardsInTheBox()
	{
		OpenGachaPage("{\"tutorialId\":0,\"stone\":400}");
		// Counted before drawing, so the asserts see only the drawn cards.
		var cards = PlayerStatus.cardList.Count;

		Draw("MultiEvaStoneGachaButton");
		// 400 - 275 = 125 stones is what the first multi draw cost for its 11 cards.
		Assert.Equal(275, PlayerStatus.stone);
		Assert.Equal(cards + 11, PlayerStatus.cardList.Count);
		Assert.Equal(11, Device.Find(PAGE + "/multiResultWindow/scrollView").transform.childCount);
		var screen = Screen();
		Assert.Contains("/MainPageController/headerController/stoneNumberLabel [275]", screen);
		Assert.Contains(PAGE + "/evaStoneGacha/multiGachaMessage <gacha_btn_kakin11>", screen);
		// The effect scene is gone once the result window shows.
		Assert.Null(GameObject.Find("GachaEffectController"));

		// The page again: the server keeps the first draw spent.
		Device.Call(Device.Find("/MainPageController"), "MoveToMenu", null);
		Device.Call(Device.Find("/MainPageController"), "MoveToGacha", null);
		Engine.Run(2);
		// Reloading the page takes the first-draw flag from the server, so the sale draw is no
		// longer offered.
		Assert.False(GachaPageController.isFirstMultiEvaStoneGacha);
		Draw("MultiEvaStoneGachaButton");
		Assert.Equal(11, Device.Find(PAGE + "/multiResultWindow/scrollView").transform.childCount);
		Draw("SingleEvaStoneGachaButton");
		// A full-price multi draw and a single draw together take the last 275 stones; 11 + 11 + 1
		// = 23 cards in all.
		Assert.Equal(0, PlayerStatus.stone);
		Assert.Equal(cards + 23, PlayerStatus.cardList.Count);
		Assert.Contains(PAGE + "/singleResultWindow/nameLevelLabel [Lv 1/", Screen());
		// Both multi draws used gacha 2, and the single draw used gacha 1.
		Assert.Equal(new[] { "2", "2", "1" }, DrawnGachaIds());
	}

	[Fact]
	public void FriendDrawsTakeTwoHundredPointsACardUpToTheFreeSlots()
	{
		// maxCardNum 10 caps the card box, which limits the friend multi draw below.
		OpenGachaPage("{\"tutorialId\":0,\"friendPoint\":900,\"maxCardNum\":10}");
		var cards = PlayerStatus.cardList.Count;

		Draw("SingleFriendGachaButton");
		// 900 - 200 = 700 points for the one card.
		Assert.Equal(700, PlayerStatus.friendPoint);
		Assert.Equal(cards + 1, PlayerStatus.cardList.Count);

		// 700 points would draw 3, the box has room for 2.
		Device.Call(Device.Find(PAGE), "MultiFriendGachaButton", null);
		// The confirm window asks for 2 × 200 = 400 points, set by the free slots and not by the
		// points.
		Assert.Contains(CONFIRM + "/usePointLabel [フレンドポイント 400FP]", Screen());
		Device.Call(Device.Find(CONFIRM), "GachaButton", null);
		Engine.Run(25);
		Assert.Equal(300, PlayerStatus.friendPoint);
		Assert.Equal(10, PlayerStatus.cardList.Count);
		Assert.Equal(2, Device.Find(PAGE + "/multiResultWindow/scrollView").transform.childCount);
		// The single friend draw is gacha 3 and the multi friend draw is gacha 4.
		Assert.Equal(new[] { "3", "4" }, DrawnGachaIds());
	}

	[Fact]
	public void AFullBoxSendsTheRestToThePresentsAndShortStonesOfferTheShop()
	{
		OpenGachaPage("{\"tutorialId\":0,\"stone\":130,\"maxCardNum\":10}");

		Draw("MultiEvaStoneGachaButton");
		// 130 - 125 = 5: the first multi draw at its sale price.
		Assert.Equal(5, PlayerStatus.stone);
		// The box stops at its 10 slots while all 11 drawn cards still show, and the alert says
		// the rest went to the presents.
		Assert.Equal(10, PlayerStatus.cardList.Count);
		Assert.Equal(11, Device.Find(PAGE + "/multiResultWindow/scrollView").transform.childCount);
		Assert.Contains("/AlertPanel/alertLabel [カード所持枚数を超えたのでプレゼントにおくりました。]", Screen());

		Device.Call(Device.Find(PAGE), "SingleEvaStoneGachaButton", null);
		var screen = Screen();
		Assert.Contains(CONFIRM + "/usePointLabel [エヴァストーンが不足しています]", screen);
		// Five stones can't pay for a single draw, so the draw button is off and the window offers
		// the shop instead.
		Assert.Contains(CONFIRM + "/gachaButton (disabled)", screen);
		Device.Call(Device.Find(CONFIRM), "MoveToShop", null);
		Engine.Run(1);
		// The shop opens straight onto its stone purchase window.
		Assert.Contains("/ShopPrefab(Clone)/shopPage/BuyStoneWindow(Clone)", Screen());
	}
}
