/*
 * Checks three mission rules on master rows that each test loads itself through Rows: which clear
 * ranks a clear time earns, how a mission's result parameters are rebuilt after a restart for the
 * resend, and how a weekday bonus cuts the stamina cost.
 */
using System;
using System.Linq;
using Network;
using UnityEngine;
using Xunit;

public class BattleRuleTests : HostRun
{
	/// <summary>
	/// Fills the format once per row with string.Format and joins the results into a JSON array, so
	/// any literal JSON brace in the format is written doubled.
	/// </summary>
	static string Rows(string format, params object[][] rows)
	{
		return "[" + string.Join(",", rows.Select(r => string.Format(format, r))) + "]";
	}

	[Fact]
	public void ClearRanksAreTheRanksWhoseTimeTheClearBeats()
	{
		Master.MissionClearRank.Load(Rows("{{\"missionClearRankId\":{0},\"missionId\":101,\"clearRank\":{1},\"clearTime\":{2},\"rewardType\":3,\"rewardNum\":1,\"rewardId\":0,\"rewardCardLevel\":0}}",
			new object[] { 1, 1, 600 }, new object[] { 2, 2, 300 }, new object[] { 3, 3, 120 }));

		// Master clear times are seconds and the argument is milliseconds: 119999 is under rank
		// 3's 120 s, but 120000 ties it and misses it, so a rank needs a strictly shorter time.
		Assert.Equal(new long[] { 1, 2, 3 }, Master.MissionClearRank.GetClearRank(101, 119999).Select(r => r.clearRank));
		Assert.Equal(new long[] { 1, 2 }, Master.MissionClearRank.GetClearRank(101, 120000).Select(r => r.clearRank));
		// 200000 beats only the 600 and 300 second limits, giving 2; 600000 beats none.
		Assert.Equal(2, Master.MissionClearRank.GetClear(101, 200000));
		Assert.Equal(0, Master.MissionClearRank.GetClear(101, 600000));
		Assert.Empty(Master.MissionClearRank.GetClearRank(999, 0));
	}

	[Fact]
	public void ResultParamsAreSavedAndRebuiltForTheResend()
	{
		Engine.Start(dataPath);
		var data = new GameObject("data").AddComponent<BattleSerializeData>();
		var param = new MissionResultParam(new MissionStage(1, 102, 1), 90001, 113, 777, 65432, 1, 2, 1);

		data.requestParam = param;
		// Started again on the same data path, so the next component can only rebuild the
		// parameters from what setting requestParam saved.
		Engine.Start(dataPath);
		var rebuilt = new GameObject("data").AddComponent<BattleSerializeData>().requestParam;

		Assert.Equal("chapterId=1&missionId=102&missionKind=1&friendId=90001&friendCardId=113&missionRewardId=777&clearTime=65432&clearWave=1&result=2&follow=1",
			string.Join("&", rebuilt.ToList().Select(p => p.Param())));
		Assert.Equal(param.Signature(), rebuilt.Signature());
		Assert.Equal(65432, rebuilt.clearTime);
	}

	[Fact]
	public void StaminaCostIsCutWhileTheMissionsBonusRunsThatDay()
	{
		var today = (int)DateTime.Now.DayOfWeek;
		Master.MissionBonus.Load(Rows("{{\"missionBonusId\":{0},\"missionId\":{1},\"emergeWeek\":{2},\"startTime\":0,\"endTime\":86399,\"campaignGraphicId\":\"01\",\"staminaDownRate\":0.5}}",
			new object[] { 1, 201, today }, new object[] { 2, 202, (today + 1) % 7 }));
		Master.Mission.Load(Rows("{{\"chapterId\":2,\"missionId\":{0},\"encountNum\":1,\"staminaCost\":15,\"background\":1,\"missionName\":\"m\",\"beforeSinario\":\"\",\"afterSinario\":\"\"}}",
			new object[] { 201 }, new object[] { 202 }));

		// 15 at the 0.5 rate is 7.5, shown as 7, so the cut is rounded down; mission 202's bonus
		// runs on tomorrow's weekday, so it keeps 15.
		Assert.Equal(7, Master.Mission.Find(201).StaminaCost);
		Assert.Equal("mission_eventIcon_01", Master.Mission.Find(201).EventIconName());
		Assert.Equal(15, Master.Mission.Find(202).StaminaCost);
		Assert.False(Master.Mission.Find(202).IsBonus());

		// The mission's detail shows the cut cost too.
		new Response.Mission().Parse(new System.Collections.Generic.Dictionary<string, object> { ["missionId"] = 201L, ["rank"] = 0L });
		var detail = new GameObject("detail").AddComponent<Menu.Mission.MissionDetailWindowController>();
		detail.SetMission(new MissionStage(2, 201, 2));
		Assert.Equal("行動力 7 消費", detail.transform.Find("selectDeckPanel/costLabel").GetComponent<UILabel>().text);
	}
}
