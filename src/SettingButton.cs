/*
 * Menu entry that hides the menu panel and opens the Setting page.
 */
using UnityEngine;

public class SettingButton : MenuButton {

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
            PlayerStatus.pageStatus = PageStatus.Setting;
            CloseAdditiveWindow();
        }
        else
        {
            FindObjectOfType<MainPageController>().MoveToSetting();
        }
    }
}
