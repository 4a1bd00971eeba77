/*
 * Menu entry that hides the menu panel and opens the Capture page.
 */
using UnityEngine;

public class CaptureButton : MenuButton {

    public override void OnClick()
    {
        menuPanel.Hide();
        Show();
    }

    void Show()
    {
        if (IsBackButton())
        {
            // The flag and page are set before the window closes, so the next MoveToSubmenu call
            // opens Capture whatever page it is passed.
            MainPageController.autoMove = true;
            PlayerStatus.pageStatus = PageStatus.Capture;
            CloseAdditiveWindow();
        }
        else
        {
            FindObjectOfType<MainPageController>().MoveToCapture();
        }
    }
}
