/*
 * Menu entry that opens the invitation window, but only once the player reaches level 10.
 */
using UnityEngine;

public class InvitationButton : MenuButton {

    /// <summary>
    /// Static, so every InvitationButton reuses one window; Unity's null check makes Show load it
    /// again if that window was destroyed.
    /// </summary>
    static InvitationController controller;

    public override void OnClick()
    {
        // Below level 10 this shows an alert and returns before the panel hides.
        if (PlayerStatus.level < 10)
        {
            SingletonMonoBehaviour<AlertPanel>.Instance.Show("レベル10以上で招待機能が解放されます", 1.5f);
            return;
        }

        // Unlike the other menu buttons, this one works without a menu panel.
        if (menuPanel != null)
        {
            menuPanel.Hide();
        }
        Show();
    }

    void Show()
    {
        if (controller == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Menu/InvitationWindow");
          
            GameObject invitationWindow = NGUITools.AddChild(RootObject(), prefab);
            controller  =  invitationWindow.GetComponentInChildren<InvitationController>();
        }
        controller.Show();
    }
}
