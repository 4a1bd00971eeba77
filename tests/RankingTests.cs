/*
 * Checks the world ranking of the first mission. A player who cleared it in the given time opens
 * the ranking from the stage select and sees their place among other players' rows. The request's
 * params are read from what the server received.
 */
using Host;
using UnityEngine;
using Xunit;

public class RankingTests : HostRun
{
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Shinji\"}";
	const string MISSIONS = "/MainPageController/uiRoot/MIssionSelectPrefab(Clone)";
	const string RANKING = MISSIONS + "/RankingPrefab(Clone)";

	/// <summary>A chapter list whose first mission was cleared in the time given (milliseconds), or not played.</summary>
	internal static string Chapters(long time)
	{
		// Only a time above 0 marks the mission cleared; bestTime and weekBestTime both take the
		// same time.
		return "{\"chapterList\":[{\"chapterId\":1,\"startTime\":0,\"endTime\":4102444800,\"missionList\":[{\"missionId\":101,\"clearFlg\":"
			+ (time > 0 ? "true" : "false") + ",\"newPlayFlg\":false,\"rank\":1,\"bestTime\":" + time + ",\"weekBestTime\":" + time + "}]}]}";
	}

	/// <summary>The ranking, as the mission button's ranking button opens it.</summary>
	internal static GameObject OpenRanking()
	{
		Device.Call(Device.Find("/MainPageController"), "MoveToStageSelect", null);
		Engine.Run(2);
		Device.Call(Device.Find(MISSIONS + "/missionList/missionScrollView/missionButtonPrefab(Clone)"), "Ranking", null);
		Engine.Run(2);
		return Device.Find(RANKING);
	}

	[Fact]
	public void WorldRankingShowsThePlayersPlaceAmongTheOthersTimes()
	{
		// Cleared in 100000 ms, that is 100 s.
		StartAs(FINISHED, Chapters(100000));

		OpenRanking();

		var world = server.Received.Find(r => r.Key == "mission/ranking/world").Value;
		// The world ranking is asked for mission 101 of chapter 1, page 1.
		Assert.Equal(("101", "1", "1"), (world["missionId"], world["chapterId"], world["page"]));
		var screen = Screen();
		// The player is second, so their name is on the second row, between the other two.
		Assert.Contains(RANKING + "/rankingLabel [2位]", screen);
		Assert.Contains(RANKING + "/worldRankScrollView/rankingUserPrefab(Clone)/name [アスカ]", screen);
		Assert.Contains(RANKING + "/worldRankScrollView/rankingUserPrefab(Clone)#2/name [Shinji]", screen);
		Assert.Contains(RANKING + "/worldRankScrollView/rankingUserPrefab(Clone)#2/rankInSprite <ranking_icon_all2>", screen);
		Assert.Contains(RANKING + "/worldRankScrollView/rankingUserPrefab(Clone)#3/name [カヲル]", screen);
	}
}
