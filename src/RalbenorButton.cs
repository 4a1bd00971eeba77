using UnityEngine;

/// <summary>
/// Opens the Ralbenor page, directly or via autoMove when an additive window with a BackButton is
/// open.
/// </summary>
public class RalbenorButton : MenuButton {
    public override void OnClick()
    {
        menuPanel.Hide();
        if (IsBackButton())
        {
            MainPageController.autoMove = true;
            PlayerStatus.pageStatus = PageStatus.Ralbenor;
            CloseAdditiveWindow();
        }
        else
        {
            FindObjectOfType<MainPageController>().MoveToRalbenor();
        }
    }
}
