/*
 * Builds the mission-select page from the player's chapter list and opens the side windows that
 * hang off it. Show() picks the normal or the special chapter set, then hands it to
 * CreateChapters, which stores it and fills the scroll view. Later calls such as
 * UpdateChapterMissions, OpenChapterList and SelectMission all depend on the stored chapters and
 * on chapterId. Hide() resets chapterId to -1 and tears down the chapter and mission views before
 * fading the page out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Response;

namespace Menu.Mission
{
	public class MissionSelectController : SubMenuController
	{
		[SerializeField] GameObject missionSelectPage;
		[SerializeField] ChapterListController chapterList;
		[SerializeField] ChapterScrollView scrollView;
		[SerializeField] MissionList missionList;
		[SerializeField] ChapterSwitchHeader header;


        [SerializeField]
        GameObject clearRankPanePrefab;
        
        /// <summary>
        /// Created from clearRankPanePrefab the first time ShowClearRank runs, then reused on later
        /// calls.
        /// </summary>
        GameObject clearRankPane;

		RankingController _rankingController;
		/// <summary>
		/// Lazily loads the ranking prefab from Resources and parents it under this object on first
		/// access, so the window exists only once it is needed.
		/// </summary>
		RankingController rankingController
		{
			get
			{
				if (_rankingController == null){
					var resource = Resources.Load<GameObject>("Prefabs/Menu/RankingPrefab");
					var ranking = NGUITools.AddChild(gameObject, resource);
					_rankingController = ranking.GetComponent<RankingController>();
				}
				return _rankingController;
			}
		}

		/// <summary>
		/// Set only by CreateChapters; UpdateChapterMissions and OpenChapterList read it, so
		/// CreateChapters must run before them.
		/// </summary>
		IList<Response.Chapter> chapters;

		/// <summary>
		/// Id of the chapter whose missions are shown; -1 after Hide, and used by SelectMission and
		/// ShowRanking.
		/// </summary>
		public long chapterId{ get; private set; }

		void Awake()
		{
			chapterId = 0;
		}

		public override void Show()
		{
			page = missionSelectPage;
			ActivePage();
			GetComponent<TweenAlpha>().PlayForward();


            // Normal chapters are the default; special chapters are chosen only when a last-played
            // chapter exists and its master missionKind is 2. For example, lastPlayChapter 0 gives
            // normals, and missionKind 2 gives the specials that pass CanEnter.
            bool isDefaultChapter = true;
            if (PlayerStatus.lastPlayChapter != 0)
            {
                var lastPlayChapterMaster = JsonDataCollection<Master.Chapter>.Find(PlayerStatus.lastPlayChapter);
                isDefaultChapter = (lastPlayChapterMaster.missionKind != 2);
            }
            
            if (isDefaultChapter)
            {
                CreateChapters(Response.Chapter.normals);
                header.SetNormalChapters();
            }
            else
            {
                CreateChapters(System.Linq.Enumerable.ToList(Response.Chapter.specials.Where(c => c.CanEnter())));
                header.SetSpecialChapters();
            }
            
            // Checked after the chapters are built, so the over-limit error panel appears on top
            // of a populated page.
            if (PlayerStatus.IsCardLimitOver()) {
                ShowSelectError();
            }
		}

        /// <summary>
        /// Shows the card-limit error with two buttons: one jumps to the card menu, and the other
        /// opens the shop with the card-slot expansion window preset.
        /// </summary>
        private void ShowSelectError() {
            var errPanel = SingletonMonoBehaviour<ErrorPanel>.Instance;
            errPanel.SetError("所持カード数が最大所持カード数を超過しています。\n合成または売却により所持数を減らしてください。");
            errPanel.AddCallback(new ErrorCallback("カードメニュー", new ErrorButton.Callback(() =>
            {
				controller.MoveToCardMenu();
            })));
            errPanel.AddCallback(new ErrorCallback("ショップ", new ErrorButton.Callback(() =>
            {
				ShopController.autoOpenWindow = ShopWindow.ExpandCardNum;
				controller.MoveToShop();
            })));
            errPanel.Show();
        }

		public override void Hide()
		{
			chapterId = -1;
			scrollView.DestroyChapter();
			missionList.DestroyMission();
			chapterList.DestroyAllChapters();
			var tween = GetComponent<TweenAlpha>();
			tween.PlayReverse();
			// Deactivation is delayed until the reverse fade finishes, plus 0.1 s of margin, so
			// the page does not vanish mid-tween.
			Invoke("InactivePage", tween.duration + 0.1f);
		}

		public void SelectChapter(long chapterId)
		{
			scrollView.SelectChapter(chapterId, 0);
		}

		public void UpdateChapterMissions(long chapterId)
		{
			// First throws if no stored chapter has this id, so chapters must already contain it.
			var chapter = chapters.First(c => c.chapterId == chapterId);
			this.chapterId = chapterId;
			missionList.UpdateMissions(chapter);
			SetBackground(TextureHolder.GetMissionBG(chapter.master.background));
		}

		public void OpenSpecialChapters()
		{
			if (Response.Chapter.specials == null)
				return;
			chapterList.SetChapters(Response.Chapter.specials.Where(c => c.CanEnter()).ToList());
			chapterList.Show(true);
		}

		public void OpenNormalChapters()
		{
			if (Response.Chapter.normals == null)
				return;
			chapterList.SetChapters(Response.Chapter.normals);
			chapterList.Show(true);
		}

		public void OpenChapterList()
		{
			if (PlayerStatus.IsInTutorial())
				return;
			chapterList.SetChapters(chapters);
			chapterList.Show(false);
		}

		/// <summary>
		/// A default chapterId of -1 is passed straight to the scroll view.
		/// </summary>
		public void CreateChapters(IList<Response.Chapter> chapters, long chapterId = -1)
		{
			this.chapters = chapters;
			scrollView.CreateChapters(chapters, chapterId);
		}

		public void ToggleHeaderButton()
		{
			header.Toggle();
		}

		/// <summary>
		/// Instantiates a fresh detail window under the NGUIRoot object on each call. The mission
		/// kind comes from the master data of the current chapterId, so a chapter must be selected
		/// first.
		/// </summary>
		public void SelectMission(long missionId)
		{
			var resource = Resources.Load<GameObject>("Prefabs/Menu/MissionDetailPrefab");
			var detailWindow = NGUITools.AddChild(GameObject.Find("NGUIRoot"), resource);
			var controller = detailWindow.GetComponent<MissionDetailWindowController>();
			var chapter = JsonDataCollection<Master.Chapter>.Find(chapterId);
			var stage = new Network.MissionStage(chapterId, missionId, chapter.missionKind);
			controller.SetMission(stage);
			controller.Show();
		}

		public void ShowRanking(Response.Mission mission)
		{
			rankingController.SetMissionInfo(chapterId, mission);
			rankingController.Show();
		}

        public void ShowClearRank(Response.Mission m)
        {
            // Reuses the pane if it has already been created; otherwise it adds one from the
            // prefab under this object.
            clearRankPane = clearRankPane ?? NGUITools.AddChild(this.gameObject, clearRankPanePrefab);
            
            var pane = clearRankPane.GetComponent<ClearRankPane>();
            pane.SetMission(m);
            var window = clearRankPane.GetComponent<PopUpWindow>();
            window.Show();
        }
        
	}
}
