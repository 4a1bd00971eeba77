using Host;
using UnityEngine;
using Xunit;

public class FriendTests : HostRun
{
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Shinji\"}";
	const string PAGE = "/MainPageController/uiRoot/FriendPrefab(Clone)";
	const string WINDOW = PAGE + "/friendPage/FriendWindow(Clone)";
	const string STATUS = WINDOW + "/friendStatusWindow";
	const long REI = 200001;

	/// <summary>The friend page's search for the name, as the player types it and taps the search button.</summary>
	static void Search(string name)
	{
		Device.Call(Device.Find("/MainPageController"), "MoveToFriend", null);
		Engine.Run(2);
		var page = Device.Find(PAGE);
		Device.Call(page, "FindFriendButton", null);
		Device.TypeText(Device.Find(PAGE + "/friendNameInput"), name);
		Device.Call(page, "CheckInputValue", null);
		Device.Call(page, "SearchButton", null);
		Engine.Run(2);
	}

	static string Status()
	{
		return Device.Find(STATUS + "/friendStatusSprite").GetComponent<UISprite>().spriteName;
	}

	/// <summary>A tap on the status window's button, and the status that it shows after the answer.</summary>
	static string Tap(string button)
	{
		Device.Call(Device.Find(STATUS), button, null);
		Engine.Run(1);
		return Status();
	}

	/// <summary>The status window closed (the list reloads) and opened again on the first row.</summary>
	static string Reopen()
	{
		Device.Call(Device.Find(STATUS), "CancelButton", null);
		Engine.Run(2);
		Device.Call(Device.Find(WINDOW + "/friendScrollView/FriendUnitPrefab(Clone)"), "SelectFriendButton", null);
		return Status();
	}

	[Fact]
	public void FollowFromTheStatusWindowAndAFollowBackMakeAFriend()
	{
		StartAs(FINISHED);
		server.SetUser(REI, "{\"userStatus\":{\"tutorialId\":0,\"userName\":\"Rei\"}}");
		Search("Rei");
		Device.Call(Device.Find(WINDOW + "/friendScrollView/FriendUnitPrefab(Clone)"), "SelectFriendButton", null);
		Assert.Equal("mission_icon_guest", Status());
		var before = server.Received.Count;

		Assert.Equal("mission_icon_follow", Tap("FollowButton"));

		Assert.Equal(new[] { "friend/follow/entry" }, Calls(before));
		Assert.Equal(REI.ToString(), server.Received[before].Value["followUserId"]);
		server.SetUser(REI, "{\"follows\":[" + Me() + "]}");
		Assert.Equal("mission_icon_friend", Reopen());
	}

	[Fact]
	public void StatusWindowMovesEachStatusOnAndTheFollowsStopAtTheLevelsMaximum()
	{
		StartAs(FINISHED);
		server.SetUser(REI, "{\"userStatus\":{\"tutorialId\":0,\"userName\":\"Rei\"},\"follows\":[" + Me() + "]}");
		Search("Rei");
		Device.Call(Device.Find(WINDOW + "/friendScrollView/FriendUnitPrefab(Clone)"), "SelectFriendButton", null);
		Assert.Equal("mission_icon_follower", Status());

		Assert.Equal("mission_icon_friend", Tap("FollowButton"));
		Assert.Equal("mission_icon_follower", Tap("FollowButton"));
		Assert.Equal("mission_icon_guest", Tap("BlockFollowerButton"));
		Assert.Equal("mission_icon_follow", Tap("FollowButton"));
		Assert.Equal("mission_icon_guest", Tap("FollowButton"));
		server.SetUser(REI, "{\"follows\":[" + Me() + "]}");
		Assert.Equal("mission_icon_follower", Reopen());
		Assert.Equal("mission_icon_friend", Tap("FollowButton"));
		Assert.Equal("mission_icon_follow", Tap("BlockFollowerButton"));

		// Level 1 follows 10 users at the most (m_user_level): the 11th is refused with the reason and nothing changes.
		Assert.Equal("mission_icon_guest", Tap("FollowButton"));
		server.SetUser(Me(), "{\"follows\":[1,2,3,4,5,6,7,8,9,10]}");
		Assert.Equal("mission_icon_guest", Tap("FollowButton"));
		Assert.Contains("/ErrorPanel/errorMessage [フォロー数が上限に達しています]", Screen());
	}

	/// <summary>Whether the previous and the next page button of that window show.</summary>
	static (bool, bool) PageButtons(Transform window, string previous, string next)
	{
		return (window.Find(previous).gameObject.activeSelf, window.Find(next).gameObject.activeSelf);
	}

	[Fact]
	public void PageButtonsShowOnlyWhereAnotherPageIs()
	{
		StartAs(FINISHED);
		for (var i = 0; i < 11; i++) {
			server.SetUser(300000 + i, "{\"userStatus\":{\"tutorialId\":0,\"userName\":\"P" + i + "\"}}");
			server.SetUser(300000 + i, RankingTests.Chapters(50000 + i * 1000));
		}

		// The world ranking: the 11 players and two of the server's users, ten a page; the player has no time.
		var ranking = RankingTests.OpenRanking().transform;
		Assert.Equal("No Record", ranking.Find("rankingLabel").GetComponent<UILabel>().text);
		Assert.Equal((false, true), PageButtons(ranking, "previousButton", "nextButton"));
		Device.Call(ranking.gameObject, "NextPage", null);
		Engine.Run(1);
		Assert.Equal((true, false), PageButtons(ranking, "previousButton", "nextButton"));
		Assert.Equal(3, ranking.Find("worldRankScrollView").childCount);
		Assert.Equal("11位", ranking.Find("worldRankScrollView/rankingUserPrefab(Clone)/ranking").GetComponent<UILabel>().text);

		// A search that finds the 11 players.
		Search("P");
		var window = Device.Find(WINDOW).transform;
		Assert.Equal("1/2ページ表示", window.Find("pageIndexLabel").GetComponent<UILabel>().text);
		Assert.Equal((false, true), PageButtons(window, "previousPageButton", "nextPageButton"));
		Device.Call(window.gameObject, "NextPage", null);
		Engine.Run(1);
		Assert.Equal("2/2ページ表示", window.Find("pageIndexLabel").GetComponent<UILabel>().text);
		Assert.Equal((true, false), PageButtons(window, "previousPageButton", "nextPageButton"));
		Assert.Equal(1, window.Find("friendScrollView").childCount);
	}
}
