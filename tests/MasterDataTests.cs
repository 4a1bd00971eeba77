/*
 * Loads user level master rows from JSON built by MasterRows and checks lookups by level and by
 * accumulated experience, without booting the game.
 */
using System.Collections.Generic;
using Xunit;

namespace GameTests
{
	/// <summary>Master rows as the master endpoint sends them.</summary>
	static class MasterRows
	{
		public static string UserLevel(long level, long accumulateExp, long maxFollow, long maxCost, long maxStamina)
		{
			// necessaryExp is fixed at 10; the asserts don't read it.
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
		public void UserLevelIsFoundByLevelAndByAccumulatedExp()
		{
			// Rows come as levels 3, 1, 2, so the lookups can't rely on row order.
			Master.UserLevel.Load(MasterRows.Table(MasterRows.UserLevel(3, 37, 11, 24, 12),
				MasterRows.UserLevel(1, 0, 10, 20, 10), MasterRows.UserLevel(2, 8, 10, 22, 11)));

			Assert.Equal(22, Master.UserLevel.Find(2).maxCostNum);
			// 36 lies between level 2's 8 and level 3's 37, so it is level 2; exactly 37 reaches
			// level 3.
			Assert.Equal(2, Master.UserLevel.GetLevelFromAccumulateExp(36).level);
			Assert.Equal(3, Master.UserLevel.GetLevelFromAccumulateExp(37).level);
			Assert.Throws<KeyNotFoundException>(() => Master.UserLevel.Find(4));
		}
	}
}
