using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GameTests
{
	/// <summary>Answers shaped as MiniJSON hands them on: Dictionary, List, long, bool, string.</summary>
	public class PlayerStatusTests
	{
		public PlayerStatusTests()
		{
			Master.Card.Load(MasterRows.Table(MasterRows.Card(1, "Unit-01", 5), MasterRows.Card(2, "Unit-00", 4)));
			Master.Chapter.Load(MasterRows.Table(MasterRows.Chapter(1, 1), MasterRows.Chapter(2, 2)));
			Master.UserLevel.Load(MasterRows.Table(MasterRows.UserLevel(1, 0, 10, 20, 10),
				MasterRows.UserLevel(2, 8, 10, 22, 11), MasterRows.UserLevel(3, 37, 11, 24, 12)));
		}

		static Dictionary<string, object> Status(long level, long maxCardNum, long followNum)
		{
			return new Dictionary<string, object> {
				["userName"] = "Shinji", ["comment"] = "hello", ["level"] = level, ["exp"] = 10L, ["money"] = 1500L,
				["stone"] = 5L, ["friendPoint"] = 300L, ["stamina"] = 9L, ["staminaRecoveryTime"] = 1400000000L,
				["maxCardNum"] = maxCardNum, ["maxCardExtension"] = 100L, ["followNum"] = followNum,
				["tutorialId"] = 0L, ["mainDeckNo"] = 2L, ["myPageCardId"] = 2L, ["lastPlayChapter"] = 1L,
				["tosVersion"] = 3L, ["agreedTosVersion"] = 2L };
		}

		static Dictionary<string, object> CardJson(long userCardId, long cardId)
		{
			return new Dictionary<string, object> {
				["userCardId"] = userCardId, ["cardId"] = cardId, ["rank"] = 0L, ["level"] = 1L, ["maxLevel"] = 30L,
				["hp"] = 100L, ["atk"] = 20L, ["def"] = 10L, ["recovery"] = 5L, ["exp"] = 0L, ["createTime"] = 0L,
				["leaderSkillId"] = 1L, ["memberSkillId"] = 1L };
		}

		static Dictionary<string, object> DeckJson(long deckNo, params long[] userCardIds)
		{
			return new Dictionary<string, object> {
				["deckNo"] = deckNo, ["deckCost"] = 0L,
				["deckCardList"] = userCardIds.Select((id, i) => (object)new Dictionary<string, object> {
					["position"] = (long)(i + 1), ["userCardId"] = id }).ToList() };
		}

		static Dictionary<string, object> ChapterJson(long chapterId, params long[] missionIds)
		{
			return new Dictionary<string, object> {
				["chapterId"] = chapterId, ["startTime"] = 0L, ["endTime"] = 4000000000L,
				["missionList"] = missionIds.Select(id => (object)new Dictionary<string, object> {
					["missionId"] = id, ["clearFlg"] = false, ["newPlayFlg"] = true,
					["rank"] = 0L, ["bestTime"] = 0L, ["weekBestTime"] = 0L }).ToList() };
		}

		static Dictionary<string, object> LoginAnswer(long maxCardNum)
		{
			return new Dictionary<string, object> { ["login"] = new Dictionary<string, object> {
				["userStatus"] = Status(2, maxCardNum, 0),
				["userCardList"] = new List<object> { CardJson(11, 1), CardJson(12, 2), CardJson(13, 1) },
				["userDeckList"] = new List<object> { DeckJson(1, 11), DeckJson(2, 12, 13), DeckJson(3, 99), DeckJson(4), DeckJson(5) },
				["chapterList"] = new List<object> { ChapterJson(1, 101, 102), ChapterJson(2, 201) } } };
		}

		[Fact]
		public void LoginFillsStatusCardsDecksAndChapters()
		{
			PlayerStatus.Login(LoginAnswer(25));

			Assert.Equal("Shinji", PlayerStatus.playerName);
			Assert.Equal(2, PlayerStatus.level);
			Assert.Equal(1500, PlayerStatus.money);
			Assert.Equal(5, PlayerStatus.stone);
			Assert.Equal(11, PlayerStatus.maxStamina);
			Assert.Equal(22, PlayerStatus.maxCost);
			Assert.False(PlayerStatus.IsInTutorial());
			Assert.True(PlayerStatus.tosVersion > PlayerStatus.agreedtosVersion);

			Assert.Equal(new long[] { 11, 12, 13 }, PlayerStatus.cardList.Select(c => c.userCardId));
			Assert.Equal(5, PlayerStatus.Decks.Count);
			var main = PlayerStatus.GetMainDeck();
			Assert.Equal(2, main.deckNo);
			Assert.Same(PlayerStatus.cardList[1], main[1]);
			Assert.Same(PlayerStatus.cardList[2], main[2]);
			Assert.Equal(9, main.cost);
			Assert.Null(PlayerStatus.Decks[2].Position(1));
			Assert.Equal(new long[] { 11, 12, 13 }, PlayerStatus.GetDeckCardList().Select(c => c.userCardId).OrderBy(id => id));

			Assert.Equal(new long[] { 1 }, Response.Chapter.normals.Select(c => c.chapterId));
			Assert.Equal(new long[] { 2 }, Response.Chapter.specials.Select(c => c.chapterId));
			Assert.Equal(new long[] { 101, 102 }, Response.Chapter.normals[0].missions.Select(m => m.missionId));
			Assert.True(Response.Mission.all.ContainsKey(201));
		}

		[Fact]
		public void CardLimitIsOverOnlyWithMoreCardsThanTheBoxHolds()
		{
			PlayerStatus.Login(LoginAnswer(3));
			Assert.False(PlayerStatus.IsCardLimitOver());

			PlayerStatus.UpdateByJson(Status(2, 2, 0));
			Assert.True(PlayerStatus.IsCardLimitOver());
		}

		[Fact]
		public void UserStatusOfAMissionPostUpdatesLevelLimitsAndFollowing()
		{
			PlayerStatus.Login(LoginAnswer(25));
			Assert.True(PlayerStatus.CanFollowFriend());

			var status = Status(3, 25, 11);
			status["stone"] = 8L;
			var post = new Response.MissionPost();
			post.Parse(new Dictionary<string, object> { ["bestTime"] = 90L, ["rank"] = 2L, ["userStatus"] = status });
			PlayerStatus.UpdateByJson(post.status.json);

			Assert.Equal(3, PlayerStatus.level);
			Assert.Equal(8, PlayerStatus.stone);
			Assert.Equal(12, PlayerStatus.maxStamina);
			Assert.Equal(24, PlayerStatus.maxCost);
			Assert.False(PlayerStatus.CanFollowFriend());
			Assert.Equal(2, PlayerStatus.mainDeckNo);
		}

		[Fact]
		public void LoginDuringTheTutorialKeepsTheStep()
		{
			var answer = LoginAnswer(25);
			((IDictionary)((IDictionary)answer["login"])["userStatus"])["tutorialId"] = 3L;

			PlayerStatus.Login(answer);

			Assert.True(PlayerStatus.IsInTutorial());
			Assert.Equal(3, PlayerStatus.tutorialId);
		}
	}
}
