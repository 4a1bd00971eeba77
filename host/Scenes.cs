// Stand-in for the game's built scenes: each scene name with the component types that its root objects hold.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Host
{
	public static class Scenes
	{
		/// <summary>
		/// Build index 0, the scene that the player opens first.
		/// </summary>
		public const string First = "preTitle";

		/// <summary>
		/// Every scene also has the UI root "NGUIRoot" with the UI camera, which delivers the
		/// device's taps; the tutorial scene's UI root has no such name (MenuButton.RootObject).
		/// </summary>
		public static readonly Dictionary<string, Type[][]> Table = WithCamera(new Dictionary<string, Type[][]>(StringComparer.OrdinalIgnoreCase) {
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
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading) },
			} },
			{ "tutorial", new[] {
				new[] { typeof(TutorialManager), typeof(ClosedTutorialPanels) },
				new[] { typeof(UIRoot), typeof(UICamera) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading) },
			} },
			{ "tutorialStage", new[] {
				new[] { typeof(MenuScene) },
				new[] { typeof(MainPageController) },
				new[] { typeof(TutorialStageController) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading) },
			} },
			{ "puzzle", new[] {
				new[] { typeof(Puzzle.PuzzleController), typeof(Puzzle.LockManager) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
			} },
			{ "ADV", new[] {
				new[] { typeof(ScenarioPlayer) },
				new[] { typeof(SkipTutorial) },
				new[] { typeof(ErrorPanel), typeof(ClosedErrorPanel) },
				new[] { typeof(PopUpLoading) },
			} },
			{ "gacha", new[] {
				new[] { typeof(GachaEffectController), typeof(UICamera), typeof(GachaScene) },
			} },
			{ "cardDetailWindow", new[] {
				new[] { typeof(CardDetailController) },
			} },
			{ "powerUpEffect", new[] {
				new[] { typeof(PowerUpEffect) },
			} },
			{ "limitBreakEffect", new[] {
				new[] { typeof(LimitBreakEffectController) },
			} },
			{ "CardList", new[] {
				new[] { typeof(CardListController) },
			} },
			{ "CardFormation", new[] {
				new[] { typeof(FormationController) },
			} },
			{ "cardPowerUp", new[] {
				new[] { typeof(PowerUpController) },
			} },
			{ "cardLimitBreak", new[] {
				new[] { typeof(LimitBreakController) },
			} },
			{ "cardSell", new[] {
				new[] { typeof(CardSellController) },
			} },
			{ "library", new[] {
				new[] { typeof(LibraryController) },
			} },
		});

		static Dictionary<string, Type[][]> WithCamera(Dictionary<string, Type[][]> table)
		{
			foreach (var name in new List<string>(table.Keys)) {
				if (table[name].Any(root => root.Contains(typeof(UICamera)))) {
					continue;
				}
				var roots = new List<Type[]>(table[name]);
				roots.Add(new[] { typeof(NGUIRoot), typeof(UIRoot), typeof(UIRootScale), typeof(UICamera) });
				table[name] = roots.ToArray();
			}
			return table;
		}
	}
}
