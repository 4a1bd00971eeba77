using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GameTests
{
	/// <summary>Master rows as the master endpoint sends them (every key a card row needs).</summary>
	static class MasterRows
	{
		public static string Card(long cardId, string name, long cost)
		{
			var keys = new[] { "characterId", "rarityId", "elementType", "hpGrowType", "attackGrowType", "defenceGrowType",
				"defaultHp", "defaultAttack", "defaultDefence", "defaultRecovery", "maxHp", "maxAttack", "maxDefence", "maxRecovery",
				"basicExp", "useType", "memberSkillId1", "memberSkillId2", "memberSkillId3", "memberSkillId4", "memberSkillId5",
				"leaderSkillId1", "leaderSkillId2", "leaderSkillId3", "leaderSkillId4", "leaderSkillId5", "salePrice" };
			return "{\"cardId\":" + cardId + ",\"cardName\":\"" + name + "\",\"description\":\"d\",\"cost\":" + cost + ","
				+ string.Join(",", keys.Select(k => "\"" + k + "\":1")) + "}";
		}

		public static string Chapter(long chapterId, long missionKind)
		{
			return "{\"chapterId\":" + chapterId + ",\"missionKind\":" + missionKind
				+ ",\"chapterName\":\"ch" + chapterId + "\",\"background\":1,\"listIcon\":\"icon\"}";
		}

		public static string UserLevel(long level, long accumulateExp, long maxFollow, long maxCost, long maxStamina)
		{
			return "{\"level\":" + level + ",\"necessaryExp\":10,\"accumulateExp\":" + accumulateExp + ",\"maxFollowNum\":" + maxFollow
				+ ",\"maxCostNum\":" + maxCost + ",\"maxStaminaNum\":" + maxStamina + "}";
		}

		public static string Table(params string[] rows)
		{
			return "[" + string.Join(",", rows) + "]";
		}
	}

	public class MasterDataTests
	{
		[Fact]
		public void LoadedTableAnswersFindAndCount()
		{
			Master.Card.Load(MasterRows.Table(MasterRows.Card(1, "Unit-01", 5), MasterRows.Card(2, "Unit-00", 4)));

			Assert.Equal(2, JsonDataCollection<Master.Card>.Count());
			Assert.Equal("Unit-00", Master.Card.Find(2).cardName);
			Assert.Equal(5, Master.Card.Find(1).cost);
			Assert.Throws<KeyNotFoundException>(() => Master.Card.Find(3));
		}

		[Fact]
		public void EachTableHasItsOwnRowsAndReloadReplacesThem()
		{
			Master.Card.Load(MasterRows.Table(MasterRows.Card(1, "Unit-01", 5)));
			Master.Chapter.Load(MasterRows.Table(MasterRows.Chapter(1, 1), MasterRows.Chapter(2, 2)));
			Master.Chapter.Load(MasterRows.Table(MasterRows.Chapter(3, 2)));

			Assert.Equal(1, JsonDataCollection<Master.Chapter>.Count());
			Assert.Equal(2, Master.Chapter.Find(3).missionKind);
			Assert.Throws<KeyNotFoundException>(() => Master.Chapter.Find(1));
			Assert.Equal("Unit-01", Master.Card.Find(1).cardName);
		}

		[Fact]
		public void LaterRowWithTheSameKeyWins()
		{
			Master.MissionClearReward.Load("[{\"missionClearRewardId\":1,\"missionId\":101,\"rewardType\":1,\"rewardNum\":1,\"rewardId\":7,\"rewardCardLevel\":1},"
				+ "{\"missionClearRewardId\":2,\"missionId\":101,\"rewardType\":3,\"rewardNum\":500,\"rewardId\":0,\"rewardCardLevel\":0}]");

			Assert.Equal(1, JsonDataCollection<Master.MissionClearReward>.Count());
			Assert.Equal(2, Master.MissionClearReward.Find(101).missionClearRewardId);
			Assert.Null(Master.MissionClearReward.Find(102));
		}

		[Fact]
		public void UserLevelIsFoundByLevelAndByAccumulatedExp()
		{
			Master.UserLevel.Load(MasterRows.Table(MasterRows.UserLevel(3, 37, 11, 24, 12),
				MasterRows.UserLevel(1, 0, 10, 20, 10), MasterRows.UserLevel(2, 8, 10, 22, 11)));

			Assert.Equal(22, Master.UserLevel.Find(2).maxCostNum);
			Assert.Equal(2, Master.UserLevel.GetLevelFromAccumulateExp(36).level);
			Assert.Equal(3, Master.UserLevel.GetLevelFromAccumulateExp(37).level);
			Assert.Throws<KeyNotFoundException>(() => Master.UserLevel.Find(4));
		}
	}
}
