/*
 * Menu entry that hides the menu panel and opens the Present page.
 */
using UnityEngine;

namespace Menu
{
    public class PresentButton : MenuButton
    {
        public override void OnClick()
        {
            menuPanel.Hide();
            Show();
        }

        void Show()
        {
            if (IsBackButton())
            {
                // When a BackButton exists, an additive window is open, so the page is stored and
                // the flag set before that window closes; the next MoveToSubmenu then opens
                // Present. Otherwise the move goes through MainPageController directly.
                MainPageController.autoMove = true;
                PlayerStatus.pageStatus = PageStatus.Present;
                CloseAdditiveWindow();
            }
            else
            {
                FindObjectOfType<MainPageController>().MoveToPresent();
            }
        }
    }
}
