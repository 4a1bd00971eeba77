/*
 * Menu entry that hides the menu panel and opens the serial code page.
 */
using UnityEngine;

public class SerialCodeButton : MenuButton {

    public override void OnClick()
    {
        menuPanel.Hide();
        Show();
    }

    void Show()
    {
        if (IsBackButton())
        {
            // With an additive window open, the page is stored for the next MoveToSubmenu call
            // before that window closes.
            MainPageController.autoMove = true;
            PlayerStatus.pageStatus = PageStatus.SerialCode;
            CloseAdditiveWindow();
        }
        else
        {
            FindObjectOfType<MainPageController>().MoveToSerialCode();
        }
    }
}
