/*
 * Runs the present box: receiving one present and then all of them, a card present held back while
 * the card box is full, and the name each present type gets in its row. The first two tests boot a
 * finished player, open the box with its four presents, and read the ids that the server received
 * in userPresentId[]. The last test boots without a player and gives each row parsed JSON
 * directly.
 */
using System.Collections;
using Host;
using UnityEngine;
using Xunit;

public class PresentTests : HostRun
{
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Shinji\"}";
	const string PAGE = "/MainPageController/uiRoot/PresentPrefab(Clone)";

	/// <summary>The present box opened, with the starting data's card, stones and friend points and today's login bonus.</summary>
	static GameObject OpenPresents()
	{
		Device.Call(Device.Find("/MainPageController"), "MoveToPresent", null);
		Engine.Run(2);
		Assert.Contains(PAGE + "/presentNumLabel [プレゼント4個]", Screen());
		return Device.Find(PAGE);
	}

	[Fact]
	public void ReceiveOneThenAllGrantsThemAndEmptiesTheBox()
	{
		StartAs(FINISHED);
		var page = OpenPresents();
		var cards = PlayerStatus.cardList.Count;
		var before = server.Received.Count;

		Device.Call(Device.Find(PAGE + "/presentGrid/presentUnitPrefab(Clone)"), "GetPresent", null);
		Engine.Run(2);

		Assert.Equal(new[] { "present/result" }, Calls(before));
		// Receiving one sends just present 1, the card.
		Assert.Equal("1", server.Received[before].Value["userPresentId[]"]);
		var screen = Screen();
		Assert.Contains(PAGE + "/presentNumLabel [プレゼント3個]", screen);
		Assert.DoesNotContain("[カード2]", screen);
		Assert.Equal(cards + 1, PlayerStatus.cardList.Count);

		before = server.Received.Count;
		Device.Call(page, "GetAllPresent", null);
		Engine.Run(2);

		// Receiving all sends the remaining ids joined by commas.
		Assert.Equal("2,3,4", server.Received[before].Value["userPresentId[]"]);
		screen = Screen();
		Assert.Contains(PAGE + "/presentNumLabel [プレゼント0個]", screen);
		Assert.Contains(PAGE + "/noPresentLabel", screen);
		Assert.DoesNotContain(PAGE + "/presentGrid/", screen);
		Assert.Contains("/AlertPanel/alertLabel [3個のプレゼントを受け取りました]", screen);
		// Stones, friend points and money after the three other presents.
		Assert.Equal((5, 200, 31000), (PlayerStatus.stone, PlayerStatus.friendPoint, (int)PlayerStatus.money));

		before = server.Received.Count;
		Device.Call(page, "GetAllPresent", null);
		// With the box empty, no request is sent, only an alert.
		Assert.Empty(Calls(before));
		Assert.Contains("/AlertPanel/alertLabel [受け取れるプレゼントは有りません]", Screen());
	}

	[Fact]
	public void CardPresentStaysWhileTheBoxIsFull()
	{
		// maxCardNum 7 leaves no room for the card present.
		StartAs("{\"tutorialId\":0,\"userName\":\"Shinji\",\"maxCardNum\":7}");
		var page = OpenPresents();

		Device.Call(page, "GetAllPresent", null);
		Engine.Run(2);

		var screen = Screen();
		Assert.Contains("/AlertPanel/alertLabel [3個のプレゼントを受け取りました\nカードの所持数が上限のため1個は受け取れませんでした]", screen);
		Assert.Contains(PAGE + "/presentNumLabel [プレゼント1個]", screen);
		Assert.Contains(PAGE + "/presentGrid/presentUnitPrefab(Clone)/presentName [カード2]", screen);
		// The box stays at 7 cards, and the card present remains as the only row.
		Assert.Equal(7, PlayerStatus.cardList.Count);
	}

	[Fact]
	public void PresentRowNamesEachRewardType()
	{
		Program.Boot(server, dataPath);
		Engine.Run(30);
		// Each tuple is presentType, presentId, presentNum and the row name expected, one for each
		// type from 1 to 6.
		var rows = new[] { (1, 67, 1, "カード2"), (2, 1, 3, "アイテム3個"), (3, 0, 1000, "エヴァG1000G"),
			(4, 0, 200, "フレンドポイント200FP"), (5, 0, 50, "経験値50ポイント"), (6, 0, 5, "エヴァストーン5個") };

		foreach (var (type, id, num, name) in rows) {
			var unit = new GameObject("unit").AddComponent<PresentUnitController>();
			var present = new Response.Present();
			present.Parse((IDictionary)MiniJSON.Json.Deserialize("{\"userPresentId\":9,\"presentType\":" + type + ",\"presentId\":" + id
				+ ",\"presentNum\":" + num + ",\"message\":\"m\",\"situation\":\"s\"}"));
			unit.InitPresentUnit(present, null);

			Assert.Equal(name, unit.transform.Find("presentName").GetComponent<UILabel>().text);
		}
	}
}
