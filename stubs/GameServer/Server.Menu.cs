// Stand-in for the game server: the tutorial's last steps and my page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		JsonObject MenuApi(string api, JsonObject user, Dictionary<string, string> form)
		{
			switch (api) {
			case "tutorial/result":
				// The step just finished moves the user on to the next one.
				return TutorialStep(user, (long)Status(user)["tutorialId"] + 1);
			case "tutorial/name":
				return TutorialName(user, form);
			case "tutorial/card":
				return TutorialCard(user, form);
			case "tutorial/invite":
				return TutorialInvite(user, form);
			case "tutorial/end":
				Status(user)["tutorialId"] = 0;
				return new JsonObject { ["tutorialEnd"] = new JsonObject() };
			case "mypage":
				return MyPage(user);
			}
			return null;
		}

		static JsonObject TutorialStep(JsonObject user, long tutorialId)
		{
			Status(user)["tutorialId"] = tutorialId;
			return new JsonObject { ["tutorialResult"] = new JsonObject { ["tutorial"] = new JsonObject { ["tutorialId"] = tutorialId } } };
		}

		/// <summary>Step 7: the name, at most 12 characters once trimmed; then the card step.</summary>
		static JsonObject TutorialName(JsonObject user, Dictionary<string, string> form)
		{
			string name;
			form.TryGetValue("userName", out name);
			name = (name ?? "").Trim();
			if (name.Length == 0 || name.Length > 12) {
				return LengthRefusal("userName", 1, 12);
			}
			Status(user)["userName"] = name;
			return TutorialStep(user, 8);
		}

		/// <summary>Step 8: the starter card chosen goes into the box and onto my page; then the invitation step.</summary>
		JsonObject TutorialCard(JsonObject user, Dictionary<string, string> form)
		{
			string key;
			long cardId;
			if (!form.TryGetValue("selectCardNo", out key) || !STARTER_CARDS.TryGetValue(key, out cardId)) {
				return Error(400, "no such starter card");
			}
			AddCard(user, Row("m_card", "cardId", cardId));
			Status(user)["myPageCardId"] = cardId;
			return TutorialStep(user, 9);
		}

		/// <summary>Step 9: skipped, or the invitation code of another user (a user's code is its id).</summary>
		JsonObject TutorialInvite(JsonObject user, Dictionary<string, string> form)
		{
			string code;
			long inviter;
			if (form.GetValueOrDefault("skip") != "1") {
				if (!form.TryGetValue("userCode", out code) || !long.TryParse(code.Trim(), out inviter) || !users.ContainsKey(inviter) || users[inviter] == user) {
					return NormalError(400, "招待IDが見つかりません");
				}
				user["invitedBy"] = inviter;
			}
			return TutorialStep(user, 10);
		}

		/// <summary>
		/// My page: the banners and news of data/mypage.json, the present count and, on the first
		/// visit of a (UTC) day, the next day of the login bonus, whose reward goes to the presents.
		/// </summary>
		JsonObject MyPage(JsonObject user)
		{
			var page = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "mypage.json"))).AsObject();
			var banners = new JsonArray();
			foreach (var banner in page["bannerList"].AsArray()) {
				banners.Add(new JsonObject { ["imgPath"] = Url + "images/" + (string)banner["image"], ["bannerType"] = (long)banner["bannerType"] });
			}
			var loginBonus = new JsonArray();
			var today = DateTime.UtcNow.ToString("yyyy-MM-dd");
			if ((string)user["loginBonusDate"] != today) {
				var bonus = Table("m_login_bonus")[0];
				var id = (long)bonus["loginBonusId"];
				var day = (long?)user["loginBonusDay"] ?? 0;
				day = day % (long)bonus["period"] + 1;
				user["loginBonusDate"] = today;
				user["loginBonusDay"] = day;
				var detail = Table("m_login_bonus_detail").First(r => (long)r["loginBonusId"] == id && (long)r["bonusDay"] == day);
				AddPresent(user, (long)detail["rewardType"], (long)detail["rewardId"], (long)detail["rewardNum"], (string)bonus["loginBonusName"] + " " + day + "日目");
				loginBonus.Add(new JsonObject { ["loginBonusId"] = id, ["bonusDay"] = day });
			}
			return new JsonObject { ["myPage"] = new JsonObject {
				["presentNum"] = UserArray(user, "presentList").Count,
				["bannerList"] = banners,
				["informationList"] = page["informationList"].DeepClone(),
				["loginBonusList"] = loginBonus } };
		}
	}
}
