/*
 * Plays the tutorial battles on the puzzle board, checking the tutorial's messages, the enemy's HP
 * and the tutorial/result reports. Helpers tap the message window, drag across pieces named
 * "Piece" plus column and row, and let Win link runs until the result shows. Each lesson, fed by
 * the Lessons rows, checks that a refused link leaves the message and pieces unchanged while the
 * asked link moves on.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using Puzzle;
using UnityEngine;
using Xunit;

public class TutorialBattleTests : HostRun
{
	const string PIECES = "/UI Root/FramePanel/PieceContainer/";
	const string WINDOW = "/UI Root/MessageWindowNode/prefab(Clone)";
	const string RESULT = "/UI Root/ResultPanelPrefab(Clone)";

	static string Message()
	{
		return Device.Find(WINDOW + "/label").GetComponent<UILabel>().text;
	}

	static void Tap(float seconds = 1.5f)
	{
		Device.Click(Device.Find(WINDOW));
		Engine.Run(seconds);
	}

	/// <summary>A drag over the pieces at those places (column, row).</summary>
	static void Drag(params (int x, int y)[] points)
	{
		// Each point maps to an object name by joining the digits: (3, 2) becomes "Piece32".
		Device.Drag(points.Select(p => Device.Find(PIECES + "Piece" + p.x + p.y)).ToArray());
		Engine.Run(3);
	}

	/// <summary>Links the longest runs (at most 6) until the result shows its button.</summary>
	static void Win()
	{
		// At most 60 rounds, stopping once the result's stage select button exists; a round with
		// no run found only advances time.
		for (var i = 0; i < 60 && GameObject.Find(RESULT + "/stageSelectButton") == null; i++) {
			var best = new List<Piece>();
			foreach (var piece in Object.FindObjectsOfType<Piece>()) {
				Longest(new List<Piece> { piece }, ref best);
			}
			if (best.Count > 0) {
				Device.Drag(best.Select(p => p.gameObject).ToArray());
			}
			Engine.Run(3);
		}
	}

	[Fact]
	public void FirstBattleFromTheStorysEndToTheWinReportsTheStep()
	{
		StartPastTheTitle(server, 15);
		// After login, only the tutorial result was requested, and the battle is mission 999901
		// with friend user 1.
		Assert.Equal(new[] { "tutorial/result" }, Calls().SkipWhile(api => api != "login").Skip(1));
		Assert.Equal((999901L, 1L), (BattleSerializeData.Instance.stage.missionId, BattleSerializeData.Instance.friend.userId));

		Tap();
		Assert.Equal("まずは黄色の並んだブロックを消して!", Message());
		var enemy = Object.FindObjectOfType<Enemy>();
		Drag((3, 2), (4, 2));
		var hurt = enemy.Hp;
		// The yellow link must hurt the enemy below 3000 HP.
		Assert.True(hurt < 3000);
		Tap();
		Tap();
		// The party holds no red card: the red link takes no HP.
		Drag((4, 1), (4, 2));
		Assert.Equal(hurt, enemy.Hp);
		Tap(1);
		Tap(1);
		Win();
		var before = server.Received.Count;
		Device.Call(Device.Find(RESULT), "MoveToStageScene", null);
		Engine.Run(2);

		Assert.Equal("tutorial/result", Calls(before).First());
		Assert.DoesNotContain("mission/post", Calls());
		// The win reports the step, posts no mission result and moves tutorialId to 3.
		Assert.Equal(3, PlayerStatus.tutorialId);
	}

	[Fact]
	public void LastStageBattleFromTheTutorialChapterPlaysTheStoryAndOpensTheNameStep()
	{
		StartAs("{\"tutorialId\":6}");
		Assert.Contains("/MIssionSelectPrefab(Clone)/missionList/missionScrollView/missionButtonPrefab(Clone)/missionName [訓練4]", Screen());
		var before = server.Received.Count;
		StartTheFirstMission();
		Assert.Equal(999904L, BattleSerializeData.Instance.stage.missionId);
		Win();
		Device.Call(Device.Find(RESULT), "MoveToStageScene", null);
		Engine.Run(10);

		Assert.Equal(new[] { "tutorial/result" }, Calls(before));
		Assert.Equal(7, PlayerStatus.tutorialId);
		Assert.NotNull(GameObject.Find("TutorialManager/nameTutorial"));
	}

	public static IEnumerable<object[]> Lessons()
	{
		// The step, the taps before the prompt, a link that the lesson refuses, the one that it asks and its next message.
		yield return new object[] { 2, 1, new[] { 0, 0, 0, 1 }, new[] { 3, 2, 4, 2 }, "そう! いい感じね!" };
		yield return new object[] { 4, 0, new[] { 0, 0, 0, 1 }, new[] { 2, 3 }, "特殊ブロックは数種類あってカードのスキルでも発生させることができるのよ!" };
		yield return new object[] { 5, 2, new[] { 2, 1, 3, 2 }, new[] { 0, 0, 0, 1, 0, 2, 0, 3, 0, 4, 1, 3, 1, 2, 1, 1, 1, 0 }, "スキルが発動されたわね!" };
	}

	[Theory]
	[MemberData(nameof(Lessons))]
	public void EachLessonLetsOnlyTheLinkThatItAsksThrough(int step, int taps, int[] refused, int[] asked, string next)
	{
		StartAs("{\"tutorialId\":" + step + "}");
		// Steps above 2 enter the battle through the first mission; step 2 is reached by waiting
		// ten seconds.
		if (step > 2) {
			StartTheFirstMission();
		} else {
			Engine.Run(10);
		}
		for (var i = 0; i < taps; i++) {
			Tap();
		}
		var prompt = Message();
		var refusedPieces = Points(refused).Select(p => Device.Find(PIECES + "Piece" + p.x + p.y).GetComponent<Piece>()).ToList();

		Drag(Points(refused));
		Assert.Equal(prompt, Message());
		// A refused link leaves every dragged piece active.
		Assert.All(refusedPieces, piece => Assert.True(piece.gameObject.activeInHierarchy));

		Drag(Points(asked));
		Engine.Run(1);
		Assert.StartsWith(next, Message());
	}

	[Fact]
	public void TheHealLessonStartsWhenTheEnemyAttacksByItself()
	{
		StartAs("{\"tutorialId\":4}");
		StartTheFirstMission();
		Drag((2, 3));
		Tap();
		// Polls up to 40 half-seconds, 20 seconds of engine time, for the enemy's own attack.
		for (var i = 0; i < 40 && !Message().StartsWith("ダメージを受けてしまったわね"); i++) {
			Engine.Run(0.5f);
		}

		Assert.StartsWith("ダメージを受けてしまったわね", Message());
	}

	static (int x, int y)[] Points(int[] coordinates)
	{
		// Pairs a flat array: {2,1,3,2} gives (2,1),(3,2); an odd trailing value is dropped.
		return Enumerable.Range(0, coordinates.Length / 2).Select(i => (coordinates[2 * i], coordinates[2 * i + 1])).ToArray();
	}
}
