/*
 * Footer navigation. changeButtonState re-enables every CustomUIButton under footerButtons, then
 * disables the button for the current page with its pressed sprite and refreshes the friend gacha
 * badge. Showing and hiding play a single position tween forward or back.
 */
using UnityEngine;

public class FooterButtonController : MonoBehaviour {
  private const int FRIEND_GACHA_COST = 200;

  [SerializeField]
  private CustomUIButton menuButton;
  [SerializeField]
  private CustomUIButton stageSelectButton;
  [SerializeField]
  private CustomUIButton cardButton;
  [SerializeField]
  private CustomUIButton shopButton;
  [SerializeField]
  private CustomUIButton gachaButton;
  [SerializeField]
  private CustomUIButton friendButton;
  [SerializeField]
  private GameObject footerButtons;
  [SerializeField]
  private TweenPosition tweenPosition;
  [SerializeField]
  private GameObject gachaNumIcon;
  [SerializeField]
  private UILabel gachaNum;

  private void Awake () {
    // This starts the tween at its beginning: ShowFooter plays toward the end and HideFooter plays
    // back.
    tweenPosition.ResetToBeginning();
  }

  /// <summary>
  /// Statuses without a case leave every button enabled.
  /// </summary>
  public void changeButtonState (PageStatus pageStatus) {
    UnlockAllButton();
    switch (pageStatus) {
      case PageStatus.Menu:
        LockButton(menuButton);
        break;
      case PageStatus.StageSelect:
        LockButton(stageSelectButton);
        break;
      case PageStatus.Card:
        LockButton(cardButton);
        break;
      case PageStatus.Shop:
        LockButton(shopButton);
        break;
      case PageStatus.Gacha:
        LockButton(gachaButton);
        break;
      case PageStatus.Friend:
        LockButton(friendButton);
        break;
      default:
        break;
    }

    UpdateGachaAlert();
  }

  private void LockButton (CustomUIButton button) {
    button.isEnabled = false;
    // The disabled button is given its pressed sprite, so the current page looks selected.
    button.GetComponent<UISprite>().spriteName = button.GetComponent<CustomUIButton>().pressedSprite;
  }

  private void UnlockAllButton () {
    // Only direct children are scanned, and children without a CustomUIButton are skipped.
    foreach (Transform child in footerButtons.transform) {
      CustomUIButton pushButton = child.GetComponent<CustomUIButton>();
      if (pushButton != null) {
        pushButton.isEnabled = true;
        pushButton.GetComponent<UISprite>().spriteName = pushButton.normalSprite;
      }
    }
  }

  public void HideFooter () {
    tweenPosition.PlayReverse();
  }

  public void ShowFooter () {
    tweenPosition.PlayForward();
  }

  public void UpdateGachaAlert () {
    // The badge shows once points reach the cost. The count is integer division, so 450
    // points shows 2.
    gachaNumIcon.SetActive((PlayerStatus.friendPoint >= FRIEND_GACHA_COST));
    // Below 200 points the badge is hidden, though its label is still set, to "0".
    gachaNum.text = (PlayerStatus.friendPoint / FRIEND_GACHA_COST).ToString();
  }
}
