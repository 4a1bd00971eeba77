// Stand-in for the game server: missions, their helpers and battles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		JsonObject MissionApi(string api, JsonObject user, Dictionary<string, string> form)
		{
			switch (api) {
			case "mission/main":
				return new JsonObject { ["missionMain"] = new JsonObject { ["friendList"] = Helpers(user) } };
			case "mission/pre":
				return MissionPre(user, form);
			case "mission/continue":
				return MissionContinue(user);
			case "mission/post":
				return MissionPost(user, form);
			}
			return null;
		}

		long MaxStamina(JsonObject user)
		{
			return (long)Row("m_user_level", "level", (long)Status(user)["level"])["maxStaminaNum"];
		}

		/// <summary>The stamina that came back since staminaRecoveryTime, a point every 360 seconds, as the client's header counts it.</summary>
		void RecoverStamina(JsonObject user)
		{
			var status = Status(user);
			var stamina = (long)status["stamina"];
			var max = MaxStamina(user);
			if (stamina >= max) {
				return;
			}
			var points = Math.Min(Math.Max(Now() - (long)status["staminaRecoveryTime"], 0) / 360, max - stamina);
			status["stamina"] = stamina + points;
			status["staminaRecoveryTime"] = (long)status["staminaRecoveryTime"] + points * 360;
		}

		/// <summary>mission/main's helpers: up to 10 other users, friends first, as Response.Friend reads them.</summary>
		JsonArray Helpers(JsonObject user)
		{
			var id = IdOf(user);
			var helpers = new JsonArray();
			foreach (var other in Others(user).OrderBy(o => FriendStatus(user, id, o)).Take(10)) {
				var friend = new JsonObject();
				foreach (var key in new[] { "userId", "level", "userName", "loginSituation", "comment", "leaderCardStatus" }) {
					friend[key] = other[key].DeepClone();
				}
				friend["friendStatus"] = FriendStatus(user, id, other);
				helpers.Add(friend);
			}
			return helpers;
		}

		/// <summary>
		/// mission/pre: the mission's waves (data/mission_waves.json, each wave an m_wave row with
		/// its m_enemy_party rows and drops); its stamina is taken, the deck that it is played with
		/// becomes the main deck, and the battle is kept until its mission/post.
		/// </summary>
		JsonObject MissionPre(JsonObject user, Dictionary<string, string> form)
		{
			var missionId = Long(form, "missionId");
			var mission = Row("m_mission", "missionId", missionId);
			var waves = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "mission_waves.json")))[missionId.ToString()];
			var record = Record(user, Long(form, "chapterId"), missionId);
			if (mission == null || waves == null || record == null) {
				return Error(400, "no such mission");
			}
			var cost = StaminaCost(mission);
			RecoverStamina(user);
			var status = Status(user);
			if ((long)status["stamina"] < cost) {
				return Error(400, "行動力が不足しています");
			}
			if ((long)status["stamina"] >= MaxStamina(user)) {
				status["staminaRecoveryTime"] = Now();
			}
			status["stamina"] = (long)status["stamina"] - cost;
			status["mainDeckNo"] = Long(form, "mainDeckNo");
			var battle = new JsonObject {
				["missionRewardId"] = Now() * 1000 + missionId % 1000,
				["useStamina"] = cost,
				["waveNum"] = waves.AsArray().Count,
				["wave"] = waves.DeepClone() };
			user["battle"] = new JsonObject { ["chapterId"] = Long(form, "chapterId"), ["friendId"] = Long(form, "friendId"), ["mission"] = battle.DeepClone() };
			return new JsonObject { ["mission"] = battle };
		}

		/// <summary>
		/// The mission's stamina cost, less the discount of its bonus while the bonus runs
		/// (m_mission_bonus: its weekday, from startTime to endTime seconds of the local day).
		/// </summary>
		long StaminaCost(JsonObject mission)
		{
			var now = DateTime.Now;
			var seconds = (long)now.TimeOfDay.TotalSeconds;
			var bonus = Table("m_mission_bonus").Select(b => b.AsObject()).FirstOrDefault(b => (long)b["missionId"] == (long)mission["missionId"]
				&& (long)b["emergeWeek"] == (long)now.DayOfWeek && (long)b["startTime"] <= seconds && seconds <= (long)b["endTime"]);
			return (long)((long)mission["staminaCost"] * (1 - (bonus == null ? 0 : (double)bonus["staminaDownRate"])));
		}

		static JsonObject Record(JsonObject user, long chapterId, long missionId)
		{
			var chapter = user["chapterList"].AsArray().FirstOrDefault(c => (long)c["chapterId"] == chapterId);
			return chapter?["missionList"].AsArray().Select(m => m.AsObject()).FirstOrDefault(m => (long)m["missionId"] == missionId);
		}

		/// <summary>The week now, named by the date of its Monday (UTC).</summary>
		static string ThisWeek()
		{
			var today = DateTime.UtcNow.Date;
			return today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
		}

		/// <summary>
		/// The record's best time of this week: its weekBestTime while the week that it was set in
		/// (week) is this one, else 0, as each week starts empty. A record that names no week (the
		/// users of data/others.json) is taken as this week's.
		/// </summary>
		static long WeekBestTime(JsonObject record)
		{
			return record["week"] == null || (string)record["week"] == ThisWeek() ? (long)record["weekBestTime"] : 0;
		}

		/// <summary>mission/continue: 2 stones for a continue of the battle under way.</summary>
		JsonObject MissionContinue(JsonObject user)
		{
			var status = Status(user);
			if (user["battle"] == null) {
				return Error(400, "no battle");
			}
			if ((long)status["stone"] < 2) {
				return Error(400, "エヴァストーンが不足しています");
			}
			status["stone"] = (long)status["stone"] - 2;
			return new JsonObject { ["mission"] = new JsonObject { ["userStatus"] = status.DeepClone() } };
		}

		/// <summary>
		/// mission/post: the battle's result. A clear gives the waves' exp, coins and dropped cards,
		/// the helper's friend points, the clear rank by time (m_mission_clear_rank, whose newly
		/// reached rewards go to the presents, as the first clear's reward of m_mission_clear_reward does),
		/// and the next mission of the chapter; follow 1 follows the helper.
		/// </summary>
		JsonObject MissionPost(JsonObject user, Dictionary<string, string> form)
		{
			var battle = user["battle"]?.AsObject();
			if (battle == null || (long)battle["mission"]["missionRewardId"] != Long(form, "missionRewardId")) {
				return Error(400, "no such battle");
			}
			user.Remove("battle");
			var status = Status(user);
			var missionId = Long(form, "missionId");
			var record = Record(user, (long)battle["chapterId"], missionId);
			var answer = new JsonObject { ["bestTime"] = (long)record["bestTime"], ["rank"] = (long)record["rank"] };
			var helper = Others(user).FirstOrDefault(o => (long)o["userId"] == Long(form, "friendId"));
			// The helper's friend points go by the state that the helper was chosen in, before a follow from the result.
			var helperStatus = helper == null ? 0 : FriendStatus(user, IdOf(user), helper);
			if (Long(form, "follow") == 1 && helper != null && !UserArray(user, "follows").Any(f => (long)f == (long)helper["userId"])) {
				UserArray(user, "follows").Add((long)helper["userId"]);
				status["followNum"] = UserArray(user, "follows").Count;
			}
			if (Long(form, "result") == 1) {
				var waves = battle["mission"]["wave"].AsArray();
				var cards = new JsonArray();
				foreach (var drop in waves.SelectMany(w => w["enemyParty"].AsArray()).Select(e => e["drop"]).Where(d => d != null)) {
					Reward(user, (long)drop["rewardType"], (long)drop["rewardId"], (long)drop["rewardNum"], cards);
				}
				status["exp"] = (long)status["exp"] + waves.Sum(w => (long)w["getExp"]);
				status["level"] = Table("m_user_level").Where(l => (long)l["accumulateExp"] <= (long)status["exp"]).Max(l => (long)l["level"]);
				if (helper != null) {
					status["friendPoint"] = (long)status["friendPoint"] + new[] { 0L, 20, 10, 10, 5 }[helperStatus];
				}
				var clearTime = Long(form, "clearTime");
				var ranks = Table("m_mission_clear_rank").Where(r => (long)r["missionId"] == missionId && clearTime < (long)r["clearTime"] * 1000).ToList();
				var rank = ranks.Select(r => (long)r["clearRank"]).DefaultIfEmpty(0).Max();
				foreach (var reached in ranks.Where(r => (long)r["clearRank"] > (long)record["rank"])) {
					AddPresent(user, (long)reached["rewardType"], (long)reached["rewardId"], (long)reached["rewardNum"], "クリアランク報酬");
				}
				record["rank"] = Math.Max(rank, (long)record["rank"]);
				record["bestTime"] = (long)record["bestTime"] == 0 ? clearTime : Math.Min(clearTime, (long)record["bestTime"]);
				var weekBestTime = WeekBestTime(record);
				record["weekBestTime"] = weekBestTime == 0 ? clearTime : Math.Min(clearTime, weekBestTime);
				record["week"] = ThisWeek();
				answer["rank"] = rank;
				answer["bestTime"] = (long)record["bestTime"];
				answer["userCard"] = cards;
				if (!(bool)record["clearFlg"]) {
					record["clearFlg"] = true;
					var reward = Row("m_mission_clear_reward", "missionId", missionId);
					if (reward != null) {
						AddPresent(user, (long)reward["rewardType"], (long)reward["rewardId"], (long)reward["rewardNum"], "初回クリア報酬");
					}
					var next = NextMission(user, (long)battle["chapterId"], missionId);
					if (next != null) {
						answer["chapter"] = next;
					}
				}
			}
			record["newPlayFlg"] = false;
			status["lastPlayChapter"] = (long)battle["chapterId"];
			answer["userStatus"] = status.DeepClone();
			return new JsonObject { ["mission"] = answer };
		}

		/// <summary>The mission after this one in m_mission, opened in the user's chapter list; as mission/post's chapter block.</summary>
		JsonObject NextMission(JsonObject user, long chapterId, long missionId)
		{
			var next = Table("m_mission").Select(m => m.AsObject()).Where(m => (long)m["chapterId"] == chapterId && (long)m["missionId"] > missionId)
				.OrderBy(m => (long)m["missionId"]).FirstOrDefault();
			if (next == null) {
				return null;
			}
			var chapter = user["chapterList"].AsArray().First(c => (long)c["chapterId"] == chapterId).AsObject();
			var mission = new JsonObject { ["missionId"] = (long)next["missionId"], ["clearFlg"] = false, ["newPlayFlg"] = true, ["rank"] = 0, ["bestTime"] = 0, ["weekBestTime"] = 0 };
			chapter["missionList"].AsArray().Add(mission);
			return new JsonObject { ["chapterId"] = chapterId, ["startTime"] = (long)chapter["startTime"], ["endTime"] = (long)chapter["endTime"], ["mission"] = mission.DeepClone() };
		}
	}
}
