// Stand-in for the game server: the player's name and comment, serial codes, invitation and account binding.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		JsonObject SettingsApi(string api, JsonObject user, Dictionary<string, string> form)
		{
			switch (api) {
			case "option/result":
				return Option(user, form, "userName", 1, 12);
			case "option/comment":
				return Option(user, form, "comment", 0, 20);
			case "campaign/list":
				return new JsonObject { ["campaignList"] = new JsonArray(Campaigns().Select(c => (JsonNode)new JsonObject {
					["campaignId"] = (long)c["campaignId"],
					["title"] = (string)c["title"],
					["endSituation"] = DateTimeOffset.FromUnixTimeSeconds((long)c["endTime"]).ToString("yyyy/MM/dd") + "まで" }).ToArray()) };
			case "campaign/result":
				return CampaignResult(user, form);
			case "invite/main":
				return InviteMain(user);
			case "ralbenor/bind":
				return RalbenorBind(user, form);
			case "ralbenor/login":
				return RalbenorLogin(form);
			}
			return null;
		}

		/// <summary>The name or comment, trimmed, of min to max characters, into the user's status.</summary>
		static JsonObject Option(JsonObject user, Dictionary<string, string> form, string key, int min, int max)
		{
			var value = form.GetValueOrDefault(key, "").Trim();
			if (value.Length < min || value.Length > max) {
				return LengthRefusal(key, min, max);
			}
			Status(user)[key] = value;
			return new JsonObject { ["option"] = new JsonObject { [key] = value } };
		}

		/// <summary>The refusal of a name (userName) or comment whose length is out of min to max characters.</summary>
		static JsonObject LengthRefusal(string key, int min, int max)
		{
			return NormalError(400, (key == "userName" ? "名前" : "コメント") + "は" + (min > 0 ? min + "文字以上" : "") + max + "文字以内で入力してください");
		}

		/// <summary>The campaigns of data/campaigns.json running now, or all of them.</summary>
		IEnumerable<JsonObject> Campaigns(bool all = false)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "campaigns.json"))).AsArray().Select(c => c.AsObject())
				.Where(c => all || (long)c["startTime"] <= Now() && Now() <= (long)c["endTime"]);
		}

		/// <summary>
		/// A code of a running campaign that no user has used yet puts the campaign's reward into the
		/// presents; an unknown or used code, or one of another campaign, is refused with what was wrong.
		/// </summary>
		JsonObject CampaignResult(JsonObject user, Dictionary<string, string> form)
		{
			var campaign = Campaigns().FirstOrDefault(c => (long)c["campaignId"] == Long(form, "campaignId"));
			var code = form.GetValueOrDefault("code", "").Trim();
			if (campaign == null) {
				return Error(400, "no such campaign");
			}
			if (!campaign["codes"].AsArray().Any(c => (string)c == code)) {
				var another = Campaigns(true).Any(c => c["codes"].AsArray().Any(k => (string)k == code));
				return NormalError(400, another ? "このキャンペーンのシリアルコードではありません" : "シリアルコードが正しくありません");
			}
			if (AnyUserHolds("serialCodes", c => (string)c == code)) {
				return NormalError(409, "このシリアルコードは使用済みです");
			}
			UserArray(user, "serialCodes").Add(code);
			AddPresent(user, (long)campaign["rewardType"], (long)campaign["rewardId"], (long)campaign["rewardNum"], (string)campaign["title"]);
			return new JsonObject { ["campaignResult"] = new JsonObject {
				["rewardType"] = (long)campaign["rewardType"], ["rewardId"] = (long)campaign["rewardId"], ["rewardNum"] = (long)campaign["rewardNum"] } };
		}

		/// <summary>
		/// The user's invitation code (its id, which the tutorial's invitation step takes), the users
		/// that it invited and how many more the running m_invite_contents row allows.
		/// </summary>
		JsonObject InviteMain(JsonObject user)
		{
			var id = IdOf(user);
			var invited = users.Values.Count(u => (long?)u["invitedBy"] == id);
			var contents = Table("m_invite_contents").FirstOrDefault(c => (long)c["startTime"] <= Now() && Now() <= (long)c["endTime"]);
			var max = contents == null ? 0 : (long)contents["maxInviteNum"];
			return new JsonObject { ["inviteMain"] = new JsonObject {
				["userCode"] = id, ["inviteSuccessNum"] = invited, ["inviteRestNum"] = Math.Max(max - invited, 0) } };
		}

		/// <summary>Links the sign-in service's account to the user, unless another user holds it.</summary>
		JsonObject RalbenorBind(JsonObject user, Dictionary<string, string> form)
		{
			var account = form.GetValueOrDefault("ralbenorId", "");
			if (account == "") {
				return Error(400, "no account");
			}
			var result = !users.Values.Any(u => u != user && (string)u["ralbenorId"] == account);
			if (result) {
				user["ralbenorId"] = account;
			}
			return new JsonObject { ["ralbenorBind"] = new JsonObject { ["result"] = result } };
		}

		/// <summary>The user that the account is linked to, with new credentials for this phone.</summary>
		JsonObject RalbenorLogin(Dictionary<string, string> form)
		{
			var account = form.GetValueOrDefault("ralbenorId", "");
			var linked = users.FirstOrDefault(u => account != "" && (string)u.Value["ralbenorId"] == account);
			if (linked.Value == null) {
				return Error(404, "no user linked to this account");
			}
			return new JsonObject { ["ralbenorLogin"] = Credentials("userId", linked.Key) };
		}
	}
}
