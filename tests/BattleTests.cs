using System.Collections.Generic;
using System.Linq;
using Host;
using Puzzle;
using UnityEngine;
using Xunit;

public class BattleTests : HostRun
{
	/// <summary>
	/// The userStatus given to the server by default; the deckless test passes it to StartAs too.
	/// </summary>
	const string FINISHED = "{\"tutorialId\":0,\"userName\":\"Rei\"}";
	const string RESULT = "/UI Root/ResultPanelPrefab(Clone)";
	/// <summary>
	/// Ends in a slash so that a panel's name can be appended directly.
	/// </summary>
	const string OVERLAY = "/UI Root/OverlayController/";

	/// <summary>The main menu, then stage select, the first mission, the first helper, the deck turned to and the start; the battle after its countdown.</summary>
	void StartBattle(string status = FINISHED, int decksForward = 0)
	{
		StartAs(status);
		Device.Call(Device.Find("/MainPageController"), "MoveToStageSelect", null);
		// The stage select needs these two seconds to come up, because StartTheFirstMission finds
		// its button by path.
		Engine.Run(2);
		StartTheFirstMission(decksForward: decksForward);
	}

	/// <summary>
	/// A drag over the longest run of linked pieces (at most 6) of the deck's and the helper's
	/// element, purple; of any colour when they have none.
	/// </summary>
	static void Link()
	{
		var best = new List<Piece>();
		// Purple pieces come first, and once best holds two or more pieces only purple starts are
		// searched. With a purple run of 3 found, a later orange start is skipped even if it could
		// link 5. Longest replaces best only when a path is strictly longer, so an earlier start
		// wins a tie.
		foreach (var piece in Object.FindObjectsOfType<Piece>().OrderBy(p => p.type == Piece.Type.Purple ? 0 : 1)) {
			if (best.Count < 2 || piece.type == Piece.Type.Purple) {
				Longest(new List<Piece> { piece }, ref best);
			}
		}
		// The pieces' objects go to the drag in run order; the three seconds let the attack play
		// out before the board is read again.
		Device.Drag(best.Select(p => p.gameObject).ToArray());
		Engine.Run(3);
	}

	/// <summary>Links until the result shows its button, each of its panes passed on.</summary>
	static void Win()
	{
		// Bounded at 40 rounds, each one passing a result pane, linking once, or waiting a second.
		// Panes are checked first so that the result advances once it is showing.
		for (var i = 0; i < 40 && GameObject.Find(RESULT + "/stageSelectButton") == null; i++) {
			var pane = Object.FindObjectsOfType<Puzzle.Result.DefaultPane>().FirstOrDefault();
			if (pane != null) {
				Device.Call(pane.gameObject, "Next", null);
			} else if (Object.FindObjectOfType<Piece>() != null) {
				Link();
			} else {
				Engine.Run(1);
			}
		}
	}

	/// <summary>The enemy attacks by itself each time its timer runs out, until the player has no HP left.</summary>
	static void WaitForTheContinuePanel()
	{
		// 600 polls of half a second cap the wait at 300 simulated seconds; the loop stops as soon
		// as the panel is found.
		for (var i = 0; i < 600 && GameObject.Find(OVERLAY + "ContinuePanelPrefab(Clone)") == null; i++) {
			Engine.Run(0.5f);
		}
		Engine.Run(1);
	}

	Dictionary<string, string> Last(string api)
	{
		// Enumerable.Last throws when no request to that endpoint was received, so a missing call
		// fails the test here.
		return server.Received.Last(r => r.Key == api).Value;
	}

	[Fact]
	public void MissionSelectStartsTheBattleWithTheDeckAndHelper()
	{
		StartBattle();

		var pre = Last("mission/pre");
		Assert.Equal(("1", "101", "1", "90001"), (pre["chapterId"], pre["missionId"], pre["mainDeckNo"], pre["friendId"]));
		Assert.Equal(32, Object.FindObjectsOfType<Piece>().Length);
		Assert.Single(Object.FindObjectsOfType<Enemy>());
		var screen = Screen();
		// Card 1's HP 300 and the helper's card 113 at Lv 10, 818.
		Assert.Contains("/UI Root/FramePanel/HpGauge/maxLabel [/01118]", screen);
		Assert.Contains("/UI Root/FramePanel/PieceContainer/Piece33/pieceSprite <battle_panel_", screen);
		// The countdown has ended: the timer shows.
		Assert.Contains("/UI Root/CenterDisplay/grid/TimerPrefab(Clone)", screen);
	}

	[Fact]
	public void NewPlayersSecondDeckChosenInTheMissionDetailStartsTheBattle()
	{
		StartBattle(decksForward: 1);

		Assert.Equal("2", Last("mission/pre")["mainDeckNo"]);
		Assert.Contains("/UI Root/FramePanel/HpGauge/maxLabel [/01118]", Screen());
	}

	[Fact]
	public void WonBattleCountsTheResultPostsTheClearAndTheMenuShowsTheUpdatedPlayerAndTheFirstClearReward()
	{
		StartBattle();
		Link();
		Assert.True(Object.FindObjectOfType<Enemy>().Hp < 3000);

		Win();
		var result = Screen();
		Device.Call(Device.Find(RESULT), "MoveToStageScene", null);
		Engine.Run(8);

		var post = Last("mission/post");
		Assert.Equal(("1", "1", "0"), (post["result"], post["clearWave"], post["follow"]));
		foreach (var counted in new[] { "expLabel [10]", "coinLabel [100]", "card [0]" }) {
			Assert.Contains(RESULT + "/" + counted, result);
		}
		var time = int.Parse(post["clearTime"]);
		// Minutes, then the remaining milliseconds padded to five digits: a clearTime of 42000
		// gives 0 + "42000" = "042000", and the loop below checks its first five characters,
		// "04200".
		var digits = (time / 60000) + (time % 60000).ToString("00000");
		for (var i = 0; i < 5; i++) {
			// The first number sprite has no suffix; each later one is named with #2 to #5.
			Assert.Contains(RESULT + "/timeScore/display/NumberPrefab(Clone)" + (i == 0 ? "" : "#" + (i + 1)) + " <battle_NO" + digits[i] + ">", result);
		}
		Assert.Equal((2, 10, 30100), (PlayerStatus.level, PlayerStatus.exp, PlayerStatus.money));
		Assert.True(Response.Mission.all[101].clearFlg);
		Assert.Contains(Response.Chapter.normals.Single().missions, m => m.missionId == 102);
		Assert.Contains("/MainPageController/headerController/staminaLabel [5/11]", Screen());
		Device.Call(Device.Find("/MainPageController"), "MoveToPresent", null);
		Engine.Run(2);
		Assert.Contains("presentName [カード1]", Screen());
	}

	[Fact]
	public void ContinueOffersTheShopBelowTwoStonesAndTakesTwoStones()
	{
		StartBattle();
		WaitForTheContinuePanel();
		var panel = Device.Find(OVERLAY + "ContinuePanelPrefab(Clone)");

		// This first confirm opens the purchase window rather than the continue window, and its
		// Execute must bring up the stone shop.
		Device.Call(panel, "ConfirmContinu", null);
		Device.Call(Device.Find(OVERLAY + "ContinuePanelPrefab(Clone)/purchaseWindowPrefab(Clone)"), "Execute", null);
		Assert.NotNull(Object.FindObjectOfType<BuyStoneWindowScript>());

		// Two stones are set on both the server and the client so that the client's check and the
		// server's answer agree.
		server.SetUser(Me(), "{\"userStatus\":{\"stone\":2}}");
		PlayerStatus.stone = 2;
		Device.Call(panel, "ConfirmContinu", null);
		Device.Call(Device.Find(OVERLAY + "ContinuePanelPrefab(Clone)/continueWindowPrefab(Clone)"), "Execute", null);
		Engine.Run(1);

		Assert.Equal("101", Last("mission/continue")["missionId"]);
		// The continue takes both stones: 2 - 2 = 0.
		Assert.Equal(0, PlayerStatus.stone);
		Assert.Equal(1118, SingletonMonoBehaviour<BattleSerializeData>.Instance.status.playerHp);
		// The HP digits hidden at 0 show again.
		Assert.Contains("/UI Root/FramePanel/HpGauge/current/number1 <battle_NO1>", Screen());
		// Time.timeScale scales each simulated frame's step, so a value left below 1 would slow
		// the rest of the battle.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ExitFromThePausePostsTheWavesClearedAsNotCleared()
	{
		StartBattle();
		Device.Click(Device.Find("/UI Root/PauseButton"));
		var pause = Device.Find(OVERLAY + "PausePanelPrefab(Clone)");

		Device.Call(pause, "ConfirmExit", null);
		Device.Call(Device.Find(OVERLAY + "PausePanelPrefab(Clone)/exitWindowPrefab(Clone)"), "Execute", null);
		Engine.Run(8);

		var post = Last("mission/post");
		Assert.Equal(("2", "0"), (post["result"], post["clearWave"]));
		Assert.False(Response.Mission.all[101].clearFlg);
		Assert.NotNull(Object.FindObjectOfType<Menu.Mission.MissionSelectController>());
	}

	[Fact]
	public void ResultSavedBeforeItsPostIsSentAtTheNextStartAndDroppedWhenItFails()
	{
		StartBattle();
		Win();
		// Win leaves the result saved in PlayerPrefs, which the next start below reads.
		Assert.NotEqual("", PlayerPrefs.GetString("BattleResult"));

		// The app closes on the result: the next start sends it before the menu.
		StartPastTheTitle(server, 6);
		Assert.Equal("1", Last("mission/post")["result"]);
		Assert.Equal("", PlayerPrefs.GetString("BattleResult"));
		Assert.Equal(2, PlayerStatus.level);

		// The first mission again, shown second after the mission that it opened.
		Device.Call(Device.Find("/MainPageController"), "MoveToStageSelect", null);
		Engine.Run(2);
		// The #2 suffix picks the second of the same-named buttons.
		StartTheFirstMission("missionButtonPrefab(Clone)#2");
		Win();
		// The next mission/post fails with error 500; once its error panel is tapped away, the
		// saved result must still be cleared.
		server.FailNext("mission/post", "{\"error\":{\"errorCode\":500,\"errorMessage\":\"busy\"}}");
		StartPastTheTitle(server, 6);
		Device.Click(Device.Find("/ErrorPanel/buttonRoot/errorButtonPrefab(Clone)"));
		Engine.Run(2);
		Assert.Equal("", PlayerPrefs.GetString("BattleResult"));
	}

	[Fact]
	public void PiecesLinkOnlyToAdjacentPiecesOfTheirTypeAndChainsDamageTheEnemyByElement()
	{
		StartBattle();
		var pieces = UnityEngine.Object.FindObjectsOfType<Piece>();
		// First throws if no piece has both a same-type and a different-type neighbour; with one,
		// both IsLinkable outcomes can be checked against a.
		var a = pieces.First(p => pieces.Any(q => q.point.Adjoined(p.point) && q.type == p.type) && pieces.Any(q => q.point.Adjoined(p.point) && q.type != p.type));
		var b = pieces.First(q => q.point.Adjoined(a.point) && q.type == a.type);

		Assert.True(b.IsLinkable(a));
		Assert.False(pieces.First(q => q.point.Adjoined(a.point) && q.type != a.type).IsLinkable(a));
		// The third case: same type as a but not adjacent to it.
		Assert.False(pieces.First(q => !q.point.Adjoined(a.point) && q != a && q.type == a.type).IsLinkable(a));
		var link = UnityEngine.Object.FindObjectOfType<LinkQueue>().GetCurrentLink();
		link.ProcessTouchedPiece(a);
		Assert.False(link.CanAttack());
		link.ProcessTouchedPiece(b);
		Assert.True(link.CanAttack());
		// Touching a again after b leaves one piece in the link, as the count shows.
		link.ProcessTouchedPiece(a);
		Assert.Equal(1, link.Count);
		link.Cancel();
		// Half the attack for the first two pieces, then 5% more by (i - 1)^1.2.
		link.pieces.AddRange(new[] { a, b, a, b });
		Assert.Equal(50 + 50 + 52 + 55, link.Damage(100));
		link.pieces.Clear();

		// Enemy 1 (def 10) is weak to purple and resists orange.
		var enemy = UnityEngine.Object.FindObjectOfType<Enemy>();
		enemy.AddDamage(110, Piece.Type.Purple);
		enemy.AddDamage(110, Piece.Type.Orange);
		enemy.AddDamage(110, Piece.Type.Red);
		enemy.AddDamage(5, Piece.Type.Red);
		// Each hit of 110 less def 10 gives 100: doubled to 200 for purple, halved to 50 for
		// orange, 100 for red; 5 - 10 falls below zero and counts as 1. SyncHP returns these in
		// the order queued, 351 in total.
		Assert.Equal(new[] { 200, 50, 100, 1 }, new[] { enemy.SyncHP(), enemy.SyncHP(), enemy.SyncHP(), enemy.SyncHP() });
		Assert.Equal(3000 - 351, enemy.Hp);

		// An obstacle that a special piece's chain sweeps in fires nothing, so it queues no damage.
		a.SetType(Piece.Type.Obstacle);
		a.Damage = 100;
		a.AssignTarget(enemy);
		Assert.Equal(-1, enemy.SyncHP());
	}

	[Fact]
	public void MissionDetailOfAPlayerWithoutDecksCentersTheFirstOfFiveBlankDecks()
	{
		// The server is given an empty deck list, so the mission detail starts with no deck of the
		// player's.
		StartAs(FINISHED, "{\"userDeckList\":[]}");
		Device.Call(Device.Find("/MainPageController"), "MoveToStageSelect", null);
		Engine.Run(2);
		Device.Call(Device.Find("/MainPageController/uiRoot/MIssionSelectPrefab(Clone)/missionList/missionScrollView/missionButtonPrefab(Clone)"), "Mission", null);
		Engine.Run(2);

		var decks = "/NGUIRoot/MissionDetailPrefab(Clone)/selectDeckPanel/deckScrollView/";
		Assert.Equal(5, Device.Find(decks + "deckViewRoot").transform.childCount);
		// With the first deck centred there is no earlier one, so the backward button stays
		// hidden.
		Assert.DoesNotContain(decks + "backward", Screen());
	}
}
