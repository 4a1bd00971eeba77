// Stand-in for the game server: friends and follows, the present box and the mission rankings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// The rows of a page of friends, search results or ranking.
		const int PAGE_SIZE = 10;

		JsonObject FriendsApi(string api, JsonObject user, Dictionary<string, string> form)
		{
			switch (api) {
			case "friend/list":
				return FriendList(user, form);
			case "friend/search":
				return FriendSearch(user, form);
			case "friend/follow/entry":
				return FollowEntry(user, Long(form, "followUserId"));
			case "friend/follow/release":
				return FollowRelease(user, Long(form, "followUserId"));
			case "friend/follower/release":
				return FollowerRelease(user, Long(form, "followerUserId"));
			case "present/list":
				return new JsonObject { ["presentMain"] = new JsonObject { ["userPresentList"] = UserArray(user, "presentList").DeepClone() } };
			case "present/result":
				return PresentResult(user, form);
			case "mission/ranking/world":
				return Ranking(user, form, WeekBestTime, false);
			case "mission/ranking/friend":
				return Ranking(user, form, r => (long)r["bestTime"], true);
			}
			return null;
		}

		/// <summary>The page asked for (1 to the last) of the rows, and the number of pages, at least 1.</summary>
		static JsonArray Page(IEnumerable<JsonNode> rows, long page, out long nowPage, out long maxPage)
		{
			var all = rows.ToList();
			maxPage = Math.Max(1, (all.Count + PAGE_SIZE - 1) / PAGE_SIZE);
			nowPage = Math.Min(Math.Max(page, 1), maxPage);
			return new JsonArray(all.Skip((int)(nowPage - 1) * PAGE_SIZE).Take(PAGE_SIZE).ToArray());
		}

		/// <summary>Another user as Response.Friend reads it, with its status as the user sees it.</summary>
		static JsonObject Friend(JsonObject user, long id, JsonObject other)
		{
			var friend = new JsonObject { ["friendStatus"] = FriendStatus(user, id, other) };
			foreach (var key in new[] { "userId", "level", "userName", "loginSituation", "comment", "leaderCardStatus" }) {
				friend[key] = other[key].DeepClone();
			}
			return friend;
		}

		/// <summary>friendKind 1: the friends; 2: the users followed, friends among them; 3: the followers, friends among them.</summary>
		JsonObject FriendList(JsonObject user, Dictionary<string, string> form)
		{
			var id = IdOf(user);
			var kind = Long(form, "friendKind");
			var statuses = kind == 1 ? new long[] { 1 } : kind == 2 ? new long[] { 1, 2 } : new long[] { 1, 3 };
			var friends = Others(user).Select(o => Friend(user, id, o)).ToList();
			var listed = friends.Where(f => statuses.Contains((long)f["friendStatus"])).ToList();
			long nowPage, maxPage;
			var rows = Page(listed, Long(form, "page"), out nowPage, out maxPage);
			return new JsonObject { ["friendList"] = new JsonObject {
				["friendUserList"] = rows, ["nowPage"] = nowPage, ["maxPage"] = maxPage, ["friendNum"] = listed.Count,
				["trueFriendNum"] = friends.Count(f => (long)f["friendStatus"] == 1), ["maxFriendNum"] = MaxFollow(user) } };
		}

		long MaxFollow(JsonObject user)
		{
			return (long)Row("m_user_level", "level", (long)Status(user)["level"])["maxFollowNum"];
		}

		/// <summary>searchKind 1: the user whose code (its id) is userCode; 2: the users whose name holds userName; both within the levels given.</summary>
		JsonObject FriendSearch(JsonObject user, Dictionary<string, string> form)
		{
			var id = IdOf(user);
			var text = (Long(form, "searchKind") == 1 ? form.GetValueOrDefault("userCode") : form.GetValueOrDefault("userName")) ?? "";
			var found = Others(user).Where(o => Long(form, "searchKind") == 1 ? o["userId"].ToString() == text.Trim() : ((string)o["userName"]).Contains(text))
				.Where(o => Long(form, "levelLower") <= (long)o["level"] && (long)o["level"] <= Long(form, "levelHigher"));
			long nowPage, maxPage;
			var rows = Page(found.Select(o => Friend(user, id, o)), Long(form, "page"), out nowPage, out maxPage);
			return new JsonObject { ["friendList"] = new JsonObject { ["searchList"] = rows, ["nowPage"] = nowPage, ["maxPage"] = maxPage } };
		}

		JsonObject FollowEntry(JsonObject user, long userId)
		{
			var follows = UserArray(user, "follows");
			if (!Others(user).Any(o => (long)o["userId"] == userId)) {
				return Error(400, "ユーザーが見つかりません");
			}
			if (follows.Any(f => (long)f == userId)) {
				return Error(400, "既にフォローしています");
			}
			if (follows.Count >= MaxFollow(user)) {
				return NormalError(400, "フォロー数が上限に達しています");
			}
			follows.Add(userId);
			Status(user)["followNum"] = follows.Count;
			return new JsonObject { ["friendFollowEntry"] = new JsonObject { ["userStatus"] = Status(user).DeepClone() } };
		}

		JsonObject FollowRelease(JsonObject user, long userId)
		{
			var follows = UserArray(user, "follows");
			var follow = follows.FirstOrDefault(f => (long)f == userId);
			if (follow == null) {
				return Error(400, "フォローしていません");
			}
			follows.Remove(follow);
			Status(user)["followNum"] = follows.Count;
			return new JsonObject { ["friendFollowRelease"] = new JsonObject { ["userStatus"] = Status(user).DeepClone() } };
		}

		/// <summary>The follower, a player of this server, follows the user no more.</summary>
		JsonObject FollowerRelease(JsonObject user, long userId)
		{
			JsonObject follower;
			var follow = users.TryGetValue(userId, out follower) && follower != user ? UserArray(follower, "follows").FirstOrDefault(f => (long)f == IdOf(user)) : null;
			if (follow == null) {
				return Error(400, "フォロワーではありません");
			}
			UserArray(follower, "follows").Remove(follow);
			Status(follower)["followNum"] = UserArray(follower, "follows").Count;
			return new JsonObject { ["friendFollowerRelease"] = new JsonObject { ["userStatus"] = Status(user).DeepClone() } };
		}

		/// <summary>
		/// Grants the presents named (userPresentId[]): cards while the box has room, the others always;
		/// what is granted leaves the box, the rest stays.
		/// </summary>
		JsonObject PresentResult(JsonObject user, Dictionary<string, string> form)
		{
			var ids = form.GetValueOrDefault("userPresentId[]", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList();
			var status = Status(user);
			var cards = new JsonArray();
			var granted = new JsonArray();
			var full = 0;
			foreach (var present in UserArray(user, "presentList").Where(p => ids.Contains((long)p["userPresentId"])).ToList()) {
				if ((long)present["presentType"] == 1 && user["userCardList"].AsArray().Count + (long)present["presentNum"] > (long)status["maxCardNum"]) {
					full++;
					continue;
				}
				Reward(user, (long)present["presentType"], (long)present["presentId"], (long)present["presentNum"], cards);
				UserArray(user, "presentList").Remove(present);
				granted.Add(new JsonObject { ["userPresentId"] = (long)present["userPresentId"] });
			}
			status["level"] = Table("m_user_level").Where(l => (long)l["accumulateExp"] <= (long)status["exp"]).Max(l => (long)l["level"]);
			var message = granted.Count > 0 ? granted.Count + "個のプレゼントを受け取りました" : "受け取れるプレゼントがありません";
			if (full > 0) {
				message += "\nカードの所持数が上限のため" + full + "個は受け取れませんでした";
			}
			return new JsonObject { ["presentResult"] = new JsonObject {
				["resultMessage"] = message, ["getUserPresentList"] = granted, ["userStatus"] = status.DeepClone(), ["userCardList"] = cards } };
		}

		/// <summary>
		/// The mission's times (the time given of each record that mission/post kept) of the user and
		/// the other users, or of the user and its friends, fastest first; the user's place, 0 without a time.
		/// </summary>
		JsonObject Ranking(JsonObject user, Dictionary<string, string> form, Func<JsonObject, long> time, bool friends)
		{
			var id = IdOf(user);
			var status = Status(user);
			var chapterId = Long(form, "chapterId");
			var missionId = Long(form, "missionId");
			if (Row("m_mission", "missionId", missionId) == null) {
				return Error(400, "no such mission");
			}
			var rows = new List<JsonObject> { new JsonObject {
				["userId"] = id, ["userName"] = (string)status["userName"], ["level"] = (long)status["level"],
				["leaderCardId"] = (long)status["myPageCardId"], ["bestTime"] = TimeOf(Record(user, chapterId, missionId), time) } };
			foreach (var other in Others(user).Where(o => !friends || FriendStatus(user, id, o) == 1)) {
				JsonObject player;
				var record = Record(users.TryGetValue((long)other["userId"], out player) ? player : other, chapterId, missionId);
				rows.Add(new JsonObject {
					["userId"] = (long)other["userId"], ["userName"] = (string)other["userName"], ["level"] = (long)other["level"],
					["leaderCardId"] = (long)other["leaderCardStatus"]["cardId"], ["bestTime"] = TimeOf(record, time) });
			}
			var ranked = rows.Where(r => (long)r["bestTime"] > 0).OrderBy(r => (long)r["bestTime"]).ToList();
			foreach (var row in ranked) {
				row["ranking"] = 1L + ranked.Count(r => (long)r["bestTime"] < (long)row["bestTime"]);
			}
			long nowPage, maxPage;
			var page = Page(ranked, Long(form, "page"), out nowPage, out maxPage);
			return new JsonObject { ["ranking"] = new JsonObject {
				["myRankingNum"] = (long?)rows[0]["ranking"] ?? 0, ["totalPageNum"] = maxPage, ["rankingUserList"] = page } };
		}

		/// <summary>The record's time, 0 without a record.</summary>
		static long TimeOf(JsonObject record, Func<JsonObject, long> time)
		{
			return record == null ? 0 : time(record);
		}
	}
}
