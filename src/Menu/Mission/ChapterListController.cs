/*
 * Lists a mission's chapters as buttons in a scrolling grid inside a pop-up window, and passes the
 * player's choice to the parent MissionSelectController. SetChapters must run before Show, which
 * reads the buttons it creates. The toggle flag set by Show decides whether a click only selects a
 * chapter or also flips the header and rebuilds the chapters around the chosen id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Menu.Mission
{

    public class ChapterListController : MonoBehaviour
    {

        [SerializeField]
        GameObject buttonPrefab;

        [SerializeField]
        UIScrollView scrollView;

        [SerializeField]
        UIGrid grid;

        [SerializeField]
        PopUpWindow window;

        IList<ChapterButton> buttons;

        IList<Response.Chapter> chapters;

        /// <summary>
        /// The parent controller is looked up again on every access rather than cached.
        /// </summary>
        MissionSelectController controller { get { return GetComponentInParent<MissionSelectController>(); } }

        /// <summary>
        /// Stores the mode chosen in the last Show call; it decides what SelectChapter does.
        /// </summary>
        bool toggle;

        void Awake()
        {
            // The grid is laid out again each time the window opens, so the list starts from its
            // top position.
            window.onShow = ResetPosition;
            toggle = false;
        }

        public void SetChapters(IEnumerable<Response.Chapter> chapters)
        {
            // Old buttons are removed first, so calling SetChapters again replaces the list
            // instead of appending to it.
            DestroyAllChapters();

            this.chapters = chapters.ToList();

            // IList has no Reverse method of its own, so this is LINQ's Reverse, which leaves the
            // list unchanged; buttons are created last chapter first, while the chapters field
            // keeps the original order.
            buttons = this.chapters.Reverse()
                .Select(c =>
                    {
                        GameObject buttonObject = NGUITools.AddChild(grid.gameObject, buttonPrefab);
                        ChapterButton button = buttonObject.GetComponent<ChapterButton>();
                        button.SetChapter(c);
                        return button;
                    }).ToList();

            ResetPosition();
        }

        void ResetPosition()
        {
            grid.Reposition();
            scrollView.ResetPosition();
        }

        public void Show(bool toggle = false)
        {
            foreach (ChapterButton button in buttons)
            {
                // Only the button whose id matches the parent's current chapter is highlighted.
                button.Select(button.chapterId == controller.chapterId);
            }

            window.Show();

            // The mode is stored after the window opens and stays in effect until the next Show.
            this.toggle = toggle;
        }

        public void Hide()
        {
            window.Hide();
        }

        public void SelectChapter(int chapterId)
        {
            // In toggle mode the header button flips and the whole chapter set is passed back with
            // the chosen id.
            if (toggle) {
                controller.ToggleHeaderButton();
                controller.CreateChapters(chapters, chapterId);
            } else {
                controller.SelectChapter(chapterId);            
            }

            // The window closes after either branch.
            Hide();
        }

        public void DestroyAllChapters() 
        {
            // With no buttons created yet, this does nothing.
            if (buttons == null) return;
            
            foreach (ChapterButton button in buttons)
            {
                Destroy(button.gameObject);
            }
            // Clearing the list makes a repeated call a no-op.
            buttons = null; 
        }
    }

}
