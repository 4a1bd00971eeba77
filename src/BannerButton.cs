/*
 * Stores a page status for a banner; invitation statuses get an InvitationButton added and ignore
 * clicks, while other statuses ask MainPageController to open that submenu.
 */
using UnityEngine;
using Response;

public class BannerButton : MonoBehaviour
{
    PageStatus status;

    public void SetButton(int statusId)
    {
        status = (PageStatus)statusId;
        if (status == PageStatus.Invitation) {
            gameObject.AddComponent<InvitationButton>();
        }
    }

    void OnClick()
    {
        if (status == PageStatus.Invitation) {
            return;
        }
        FindObjectOfType<MainPageController>().MoveToSubmenu(status);
    }
}
