// Stand-in for the game's built scenes: each scene name with the component types that its root objects hold.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Each entry maps a scene name, matched without regard to case, to the roots that loading it
	/// creates, in the order they wake. A root is either a row of component types, so that the
	/// engine names it after the first one, or a path string followed by the types to add there, as
	/// "UI Root/UICamera" is. A path with no types, such as "Fog", only makes the object. WithParts
	/// runs once as the static initializer builds Table, so every lookup sees the finished rows.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Build index 0, the scene that the player opens first.
		/// </summary>
		public const string First = "preTitle";

		/// <summary>
		/// Each main scene also has its AudioManager with its sound list (SceneSounds). Every scene
		/// also has the UI root "NGUIRoot" with the UI camera, which delivers the
		/// device's taps; the tutorial scene's UI root has no such name (MenuButton.RootObject).
		/// </summary>
		public static readonly Dictionary<string, object[][]> Table = WithParts(new Dictionary<string, object[][]>(StringComparer.OrdinalIgnoreCase) {
			{ First, new[] {
				new[] { typeof(PreTitleController) },
				new[] { typeof(FoxSessionManager), typeof(SmartBeat.SmartBeatBehaviour), typeof(DontDestroy) },
			} },
			{ "title", new[] {
				new[] { typeof(TitleController) },
				new[] { typeof(VersionLabel) },
				new[] { typeof(ClearCacheAndRestart) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
			} },
			{ "titleEffect", new[] {
				new[] { typeof(TitleEffectController), typeof(TOSButton) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
			} },
			{ "loading", new[] {
				new[] { typeof(LoadingController) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
			} },
			{ "menuStage", new[] {
				new[] { typeof(MenuScene) },
				new[] { typeof(MainPageController) },
				new[] { typeof(CardIconGridController), typeof(CardIconHolder) },
				new object[] { "TutorialMenuController/messageWindowPrefab/windowTween", typeof(TweenScale) },
				new object[] { "TutorialMenuController/messageWindowPrefab/messageTween", typeof(TweenAlpha) },
				new object[] { "TutorialMenuController/messageWindowPrefab", typeof(Puzzle.MessageWindow) },
				new object[] { "TutorialMenuController", typeof(TutorialMenuController), typeof(TutorialMenu) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading), typeof(ClosedPopUpLoading) },
			} },
			{ "tutorial", new[] {
				new[] { typeof(TutorialManager), typeof(ClosedTutorialPanels) },
				new[] { typeof(UIRoot), typeof(UICamera) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading), typeof(ClosedPopUpLoading) },
			} },
			{ "tutorialStage", new[] {
				new[] { typeof(MenuScene) },
				new[] { typeof(MainPageController) },
				new[] { typeof(TutorialStageController) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading), typeof(ClosedPopUpLoading) },
			} },
			{ "puzzle", new[] {
				new[] { typeof(PuzzleScene) },
				new[] { typeof(Puzzle.PuzzleController), typeof(Puzzle.LockManager) },
				new object[] { "UI Root", typeof(UIRoot), typeof(UIRootScale) },
				new object[] { "UI Root/UICamera", typeof(Camera), typeof(UICamera), typeof(RayCaster), typeof(TweenPosition) },
				new object[] { "EffectCamera", typeof(Camera) },
				new object[] { "Fog" },
				new object[] { "UI Root/FramePanel/PieceContainer/pointerPrefab", typeof(Puzzle.Pointer) },
				new object[] { "UI Root/FramePanel/PieceContainer", typeof(Puzzle.PieceContainer), typeof(Puzzle.LockManager) },
				new object[] { "UI Root/FramePanel/LinkQueue/comboLabel", typeof(Puzzle.ComboLabel), typeof(UILabel) },
				new object[] { "UI Root/FramePanel/LinkQueue", typeof(Puzzle.LinkQueue) },
				new object[] { "UI Root/FramePanel/CardContainer/leader", typeof(Puzzle.LeaderSkillReady), typeof(BoxCollider) },
				new object[] { "UI Root/FramePanel/CardContainer/friend", typeof(Puzzle.LeaderSkillReady) },
				new object[] { "UI Root/FramePanel/CardContainer", typeof(Puzzle.CardContainer) },
				new object[] { "UI Root/FramePanel/HpGauge", typeof(Puzzle.HPGauge) },
				new object[] { "UI Root/FramePanel/SynchroController/gauge/gauge", typeof(Puzzle.SPSliderGauge) },
				new object[] { "UI Root/FramePanel/SynchroController/gauge", typeof(Puzzle.SynchroGauge) },
				new object[] { "UI Root/FramePanel/SynchroController", typeof(Puzzle.SynchroController) },
				new object[] { "UI Root/SideFrames", typeof(DisplayFrame) },
				new object[] { "UI Root/PlayerDamageEffect", typeof(ParticleSystem) },
				new object[] { "UI Root/HexAlert", typeof(HexAlert), typeof(UITexture), typeof(TweenAlpha) },
				new object[] { "UI Root/HealEffect" },
				new object[] { "UI Root/DamageLabels" },
				new object[] { "UI Root/PauseButton", typeof(Puzzle.PauseButton) },
				new object[] { "UI Root/eff_SkillATF" },
				new object[] { "UI Root/WaveDisplayPanel", typeof(Puzzle.WaveDisplayPanel) },
				new object[] { "UI Root/BackgroundPanel", typeof(Puzzle.BackgroundPanel) },
				new object[] { "UI Root/Target", typeof(Puzzle.Target) },
				new object[] { "UI Root/WarningTiles", typeof(Puzzle.WarningTiles) },
				new object[] { "UI Root/MessageWindowNode/prefab/windowTween", typeof(TweenScale) },
				new object[] { "UI Root/MessageWindowNode/prefab/messageTween", typeof(TweenAlpha) },
				new object[] { "UI Root/MessageWindowNode/prefab", typeof(Puzzle.MessageWindow) },
				new object[] { "UI Root/MessageWindowNode", typeof(Puzzle.MessageWindowNode) },
				new object[] { "UI Root/OverlayController", typeof(Puzzle.OverlayController) },
				new object[] { "UI Root/OverlayController/PausePanelPrefab", typeof(Puzzle.PausePanel), typeof(HideAllParticle) },
				new object[] { "UI Root/OverlayController/PausePanelPrefab/exitWindowPrefab", typeof(Puzzle.ExitConfirmWindow) },
				new object[] { "UI Root/OverlayController/ContinuePanelPrefab", typeof(Puzzle.ContinuePanel), typeof(HideAllParticle) },
				new object[] { "UI Root/OverlayController/ContinuePanelPrefab/continueWindowPrefab", typeof(Puzzle.Continue.ContinueConfirmWindow) },
				new object[] { "UI Root/OverlayController/ContinuePanelPrefab/exitWindowPrefab", typeof(Puzzle.ExitConfirmWindow) },
				new object[] { "UI Root/OverlayController/ContinuePanelPrefab/purchaseWindowPrefab", typeof(Puzzle.Continue.PurchaseConfirmWindow) },
				new object[] { "UI Root/OverlayController/ContinuePanelPrefab/purchaseWindowPrefab/buyStoneWindowPrefab/itemPrefab", typeof(ShopItem), typeof(BoxCollider) },
				new object[] { "UI Root/OverlayController/ContinuePanelPrefab/purchaseWindowPrefab/buyStoneWindowPrefab", typeof(BuyStoneWindowScript), typeof(PopUpWindow) },
				new object[] { "UI Root/CenterDisplay", typeof(Puzzle.CenterDisplay) },
				new[] { typeof(Puzzle.PhaseSequence) },
				new object[] { "PhaseSequence/ResultPanelPrefab/expLabel", typeof(Puzzle.Result.NumberLabel), typeof(UILabel) },
				new object[] { "PhaseSequence/ResultPanelPrefab/coinLabel", typeof(Puzzle.Result.NumberLabel), typeof(UILabel) },
				new object[] { "PhaseSequence/ResultPanelPrefab/card", typeof(Puzzle.Result.NumberLabel), typeof(UILabel) },
				new object[] { "PhaseSequence/ResultPanelPrefab", typeof(Puzzle.ResultPanel), typeof(ResultAnimation), typeof(HideAllParticle) },
				new object[] { "PhaseSequence/ResultPanelPrefab/resultWindowPrefab", typeof(Puzzle.Result.Window), typeof(HideAllParticle) },
				new object[] { "PhaseSequence/ResultPanelPrefab/resultWindowPrefab/clearRankPrefab", typeof(Puzzle.Result.ClearRankPane) },
				new object[] { "PhaseSequence/ResultPanelPrefab/resultWindowPrefab/clearRankPrefab/rewardPrefab", typeof(Puzzle.Result.RewardRenderer), typeof(Puzzle.Result.RankStarRenderer) },
				new object[] { "PhaseSequence/ResultPanelPrefab/resultWindowPrefab/clearRankPrefab/rewardPrefab/starts/Star1", typeof(UISprite) },
				new object[] { "PhaseSequence/ResultPanelPrefab/resultWindowPrefab/clearRankPrefab/rewardPrefab/starts/Star2", typeof(UISprite) },
				new object[] { "PhaseSequence/ResultPanelPrefab/resultWindowPrefab/clearRankPrefab/rewardPrefab/starts/Star3", typeof(UISprite) },
				new[] { typeof(Puzzle.DeckController) },
				new[] { typeof(Puzzle.HitPrefabNode) },
				new[] { typeof(Puzzle.EnemyGaugeManager) },
				new object[] { "EnemyGaugeManager/miniGaugePrefab/hp", typeof(Puzzle.HPGauge) },
				new object[] { "EnemyGaugeManager/miniGaugePrefab/timer", typeof(EnemyTimer) },
				new object[] { "EnemyGaugeManager/largeGaugePrefab/hp", typeof(Puzzle.HPGauge) },
				new object[] { "EnemyGaugeManager/largeGaugePrefab/timer", typeof(EnemyTimer) },
				new object[] { "UI Root/DropItem/card", typeof(CountNumberLabel), typeof(UILabel) },
				new object[] { "UI Root/DropItem/coin", typeof(CountNumberLabel), typeof(UILabel) },
				new object[] { "UI Root/DropItem", typeof(Puzzle.DropItem) },
				new[] { typeof(Puzzle.StageClearEffect) },
				new[] { typeof(Puzzle.WaveClearDisplay) },
				new[] { typeof(Puzzle.CutIn), typeof(UIPlayTween), typeof(HideAllParticle) },
				new object[] { "CutIn/cutinNode", typeof(TweenScale) },
				new object[] { "UI Root/DebugButton", typeof(Puzzle.DebugButton) },
				new object[] { "UI Root/DebugButton/debugPanelPrefab", typeof(Puzzle.DebugPanel), typeof(HideAllParticle) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading), typeof(ClosedPopUpLoading) },
			} },
			{ "ADV", new[] {
				new[] { typeof(ScenarioPlayer) },
				new[] { typeof(SkipTutorial) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading), typeof(ClosedPopUpLoading) },
			} },
			{ "gacha", new[] {
				new[] { typeof(GachaEffectController), typeof(UICamera), typeof(GachaScene) },
			} },
			{ "cardDetailWindow", new[] {
				new[] { typeof(CardWindow), typeof(CardDetailController), typeof(UICamera) },
			} },
			{ "powerUpEffect", new[] {
				new[] { typeof(CardWindow), typeof(PowerUpEffect), typeof(UICamera) },
			} },
			{ "limitBreakEffect", new[] {
				new[] { typeof(CardWindow), typeof(LimitBreakEffectController), typeof(UICamera) },
			} },
			{ "CardList", new[] {
				new[] { typeof(CardBackGround), typeof(UICamera) },
				new[] { typeof(CardListController) },
			} },
			{ "CardFormation", new[] {
				new[] { typeof(CardBackGround), typeof(UICamera) },
				new[] { typeof(FormationController) },
			} },
			{ "cardPowerUp", new[] {
				new[] { typeof(CardBackGround), typeof(UICamera) },
				new[] { typeof(PowerUpController) },
				new object[] { "PowerUpController/SortSprite", typeof(UIButton) },
				new object[] { "PowerUpController/MessageWindowPanel/MessageWindow/windowTween", typeof(TweenScale) },
				new object[] { "PowerUpController/MessageWindowPanel/MessageWindow/messageTween", typeof(TweenAlpha) },
				new object[] { "PowerUpController/MessageWindowPanel/MessageWindow", typeof(Puzzle.MessageWindow), typeof(Footer) },
			} },
			{ "cardLimitBreak", new[] {
				new[] { typeof(CardBackGround), typeof(UICamera) },
				new[] { typeof(LimitBreakController) },
			} },
			{ "cardSell", new[] {
				new[] { typeof(CardBackGround), typeof(UICamera) },
				new[] { typeof(CardSellController) },
			} },
			{ "library", new[] {
				new[] { typeof(CardBackGround), typeof(UICamera) },
				new[] { typeof(LibraryController) },
			} },
		});

		/// <summary>
		/// Works in two passes over the same dictionary. The first puts an AudioManager root in
		/// front of nine scenes, and the second appends a UI root to each scene that still has no
		/// UICamera. The AudioManager row holds no UICamera, so the order of the passes does not
		/// change which scenes get the UI root. The dictionary is changed in place rather than
		/// copied, so Table keeps the case-insensitive comparer given to it above.
		/// </summary>
		static Dictionary<string, object[][]> WithParts(Dictionary<string, object[][]> table)
		{
			// The scenes that the game loads in place of the last one: each has its AudioManager, which
			// wakes first.
			foreach (var name in new[] { First, "title", "titleEffect", "loading", "menuStage", "tutorial", "tutorialStage", "puzzle", "ADV" }) {
				// Prepend puts the row at index 0, so the AudioManager root wakes before the
				// scene's other roots. Within that row, SceneSounds comes before AudioManager, so
				// its Awake stores the clip list in "se" before AudioManager reads it. For
				// example, "title" goes from four roots to five, starting with AudioManager, then
				// TitleController. Each of the nine names must already be a key above, or the
				// indexer throws KeyNotFoundException while the static field is being built.
				table[name] = table[name].Prepend(new object[] { "AudioManager", typeof(SceneSounds), typeof(AudioManager) }).ToArray();
			}
			// The keys are copied into a list first, so the loop does not enumerate the same
			// dictionary whose values it assigns.
			foreach (var name in new List<string>(table.Keys)) {
				// Contains here is LINQ over object[], which compares each element with
				// typeof(UICamera). A path string in the same row never matches. The puzzle row
				// "UI Root/UICamera" does match, because it lists the type after the path.
				if (table[name].Any(root => root.Contains(typeof(UICamera)))) {
					// Scenes that already list a UICamera root keep their rows unchanged:
					// tutorial, puzzle, gacha, the three card windows and the six card screens.
					// That leaves preTitle, title, titleEffect, loading, menuStage, tutorialStage
					// and ADV, the seven scenes that receive the appended root.
					continue;
				}
				// Arrays have a fixed length, so the rows are copied into a list to take one more
				// entry, then turned back into an array.
				var roots = new List<object[]>(table[name]);
				// NGUIRoot comes first in this row, so the engine names the root object
				// "NGUIRoot", the name the game code looks it up by. UIRoot, UIRootScale and
				// UICamera on the same object give the scene its UI camera, which delivers the
				// device's taps. Being added last, this root wakes after all the scene's other
				// roots; in the seven scenes above it follows the AudioManager root and the
				// scene's own rows.
				roots.Add(new[] { typeof(NGUIRoot), typeof(UIRoot), typeof(UIRootScale), typeof(UICamera) });
				// The new array replaces the old value under the same key, so the dictionary still
				// holds one entry per scene and later lookups see the extended row.
				table[name] = roots.ToArray();
			}
			// Returns the same instance it was given, now holding both passes' changes, so the
			// initializer assigns that dictionary to Table.
			return table;
		}
	}
}
