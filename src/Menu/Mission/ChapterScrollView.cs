/*
 * Builds a swipeable, centered row of chapter titles and reports the centered chapter to the
 * parent MissionSelectController. CreateChapters clears the old titles, adds one title per
 * chapter, and picks the starting chapter at the end of the frame. Each time a title is centered,
 * OnCenter tells the controller to load that chapter's missions and hides the arrow at whichever
 * end was reached. OnCenter, DelayMove and SelectChapter all read the chapters list, so
 * CreateChapters must run before them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Menu.Mission
{
	public class ChapterScrollView : MonoBehaviour
	{
	    [SerializeField]
		UIGrid chapterGrid;
		[SerializeField]
		UICenterOnChild centerOn;
		[SerializeField]
		GameObject backwardButton;
		[SerializeField]
		GameObject forwardButton;

		MissionSelectController controller;

		IList<ChapterTitle> chapters;

		void Awake()
		{
			controller = GetComponentInParent<MissionSelectController>();
		}

		void OnCenter(GameObject centerObj)
		{
			if (centerObj == null) return;
			var chapter = centerObj.GetComponent<ChapterTitle>();
			if (chapter == null)
			{
				Debug.LogError("Invalide GameObject is centered.");
				return;
			}
			var id = chapter.chapterId;
			controller.UpdateChapterMissions(id);


			backwardButton.SetActive(true);
			forwardButton.SetActive(true);
			// The first chapter hides the backward arrow and the last hides the forward one; with
			// a single chapter both are hidden.
			if (id == chapters.First().chapterId) backwardButton.SetActive(false);
			if (id == chapters.Last().chapterId) forwardButton.SetActive(false);
		}

		public void CreateChapters(IList<Response.Chapter> chaps, long chapterId = -1)
		{
			DestroyChapter();
			chapters = chaps
				.Select(c => CreateChapter(c))
				.ToList();

			chapterGrid.Reposition();
			centerOn.Recenter();
			centerOn.onCenter = OnCenter;

			StartCoroutine(DelayMove(chapterId));
		}

		IEnumerator DelayMove(long chapterId)
		{
			yield return new WaitForEndOfFrame();
			// A chapterId of -1 means none was given, so the last played chapter is used; if that
			// id is not in the list, the last chapter is chosen.
			var selectChapterId = chapterId == -1 ? PlayerStatus.lastPlayChapter : chapterId;
			if (!chapters.Any(c => c.chapterId == selectChapterId)) {
				selectChapterId = chapters.Last().chapterId;
			}
			controller.SelectChapter(selectChapterId);
		}


		ChapterTitle CreateChapter(Response.Chapter c)
		{
			var path = string.Format("Prefabs/Chapter/Title{0}", c.chapterId);
			// A chapter without its own title prefab falls back to the Title1 prefab.
			var prefab = Resources.Load<GameObject>(path) ?? Resources.Load<GameObject>("Prefabs/Chapter/Title1");

			var titleObject = NGUITools.AddChild(chapterGrid.gameObject, prefab);
			var title = titleObject.GetComponent<ChapterTitle>();

			title.SetChapter(c);

			return title;
		}

		public void DestroyChapter()
		{
			foreach(Transform child in chapterGrid.transform)
			{
				// Destroy only takes effect at the end of the frame, so each title is deactivated
				// to vanish at once.
				child.gameObject.SetActive(false);
				Destroy(child.gameObject);
			}
		}

		public void SelectChapter(long chapterId, int direction = 0)
		{
			var chapter = chapters.FirstOrDefault(c => c.chapterId == chapterId);
			if (chapter == null) return;

			var index = chapters.IndexOf(chapter);
			// Steps by direction from the given chapter's index. Forward from the last of three
			// wraps, because (2 + 1) % 3 = 0.
			centerOn.CenterOn(chapters[(index + direction) % chapters.Count].transform);
		}

		public void ForwardChapter()
		{
			SelectChapter(controller.chapterId, 1);
		}

		public void BackwardChapter()
		{
			SelectChapter(controller.chapterId, -1);
		}
	}

}
