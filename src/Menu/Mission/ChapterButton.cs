/*
 * Shows one chapter entry in the mission chapter list: it sets the chapter name and id, and picks
 * the boss sprite from the chapter's progress. The on/off background marks selection, and a click
 * plays the decision sound and reports the chapter id to the scene's ChapterListController.
 */
using UnityEngine;

namespace Menu.Mission
{
    public class ChapterButton : MonoBehaviour
    {

        const string spriteFormat = "mission_{0:00}_";

        [SerializeField]
        UILabel chapterName;

        [SerializeField]
        UISprite bossSprite;

        [SerializeField]
        UISprite clearSprite;

        [SerializeField]
        UISprite background;

        [SerializeField]
        GameObject starHolder;

        /// <summary>
        /// Read by ChapterListController to mark the selected button, and sent back to it when this
        /// button is clicked.
        /// </summary>
        public long chapterId { get; private set; } 

        public void SetChapter(Response.Chapter c)
        {
            chapterName.text = c.master.chapterName;
            chapterId = c.chapterId;

            // Only the UnKnown, Boss and Clear values change the sprite; any other progress value
            // leaves the prefab's sprite as it is.
            switch (c.GetProgress())
            {
                case Response.Chapter.ProgressType.UnKnown:
                    Unappear();
                    break;

                case Response.Chapter.ProgressType.Boss:
                    Appear(c.master.listIcon);
                    break;

                case Response.Chapter.ProgressType.Clear:
                    Cleared(c.master.listIcon);
                    break;
            }
        }


        public void Select(bool selected)
        {
            // For example, selected true gives "mission_btn_chapterList_on".
            background.spriteName = "mission_btn_chapterList_" + (selected ? "on" : "off");
        }

        public void Unappear()
        {
            bossSprite.spriteName = "mission_shito_chapter";
        }

        public void Appear(string spriteName)
        {
            // The {0:00} format has no effect on a string argument, so the icon name is inserted
            // as it is: "03" gives "mission_03_on".
            bossSprite.spriteName = string.Format("mission_{0:00}_on", spriteName);
        }

        public void Cleared(string spriteName)
        {
            bossSprite.spriteName = string.Format("mission_{0:00}_off", spriteName);
            // The clear mark is switched on here and is not switched off anywhere in this class.
            clearSprite.enabled = true;
        }

        /// <summary>
        /// Receives NGUI's click message for this object.
        /// </summary>
        void OnClick()
        {
            DecisionSound.PlaySE();
            SelectChapter();
        }

        void SelectChapter()
        {
            // The long id is cast to int to match SelectChapter's parameter.
            FindObjectOfType<ChapterListController>().SelectChapter((int)chapterId);
        }
    }

}
