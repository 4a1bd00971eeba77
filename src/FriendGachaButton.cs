/*
 * Popup panel for friend point draws: Show activates it, writes the friend point total with a PT
 * suffix and passes the same total to the multi button so it can update itself. Each button hides
 * the popup window, then hands the draw to GachaPageController.
 */
using UnityEngine;

public class FriendGachaButton : MonoBehaviour
{
    [SerializeField]
    private UILabel friendPointNum;

    [SerializeField]
    private PopUpWindow window;

    [SerializeField]
    private GachaPageController pageController;

    [SerializeField]
    private MultiFriendGachaButton multiGachaButton;

    public void Show()
    {
        gameObject.SetActive(true);
        friendPointNum.text = "フレンドポイント　" + PlayerStatus.friendPoint + "PT";
        multiGachaButton.UpdateButton(PlayerStatus.friendPoint);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SingleFriendGachaButton()
    {
        window.Hide();
        pageController.SingleFriendGachaButton();
    }

    public void MultiFriendGachaButton()
    {
        window.Hide();
        pageController.MultiFriendGachaButton();
    }
}
