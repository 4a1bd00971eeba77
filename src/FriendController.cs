/*
 * Friend submenu. Show and Hide fade the page, and InactivePage is attached to the fade's
 * onFinished only while hiding. The friend, follow, follower and search actions each add a
 * FriendWindow prefab under the page through InitWindow, which hides the footer and parts, shows
 * the back button and wires it to CloseWindow. CloseWindow unwires the back button and reverses
 * those steps. The search popup toggles between name and ID search, tracked by searchByFriendName
 * and the searchKind sent with the query.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;

public class FriendController : SubMenuController {

  [SerializeField]
  private GameObject friendPage;
  [SerializeField]
  private TweenAlpha friendPageTweenAlpha;
  [SerializeField]
  private UIInput friendNameInput;
  [SerializeField]
  private UILabel searchExplainLabel;
  [SerializeField]
  private UIButton searchByFriendButton;
  [SerializeField]
  private UIButton searchByIDButton;
  [SerializeField]
  private UILabel inputTextExplainLabel;
  [SerializeField]
  private TweenAlpha friendPartsAlpha;
  [SerializeField]
  private PopUpWindow searchPoPUpWindow;
  [SerializeField]
  private UIButton searchButton;
  [SerializeField]
  private GameObject invitationBanner;

  private GameObject window;
  private HeaderController headerController;
  private FooterButtonController footerController;
  /// <summary>
  /// This is 2 with name search and 1 with ID search, and it changes together with
  /// searchByFriendName.
  /// </summary>
  private long searchKind;
  private bool searchByFriendName;

  private void Awake () {
    headerController = FindObjectOfType<HeaderController>();
    footerController = FindObjectOfType<FooterButtonController>();
    // This replaces the serialized reference with the page's own TweenAlpha.
    friendPageTweenAlpha = friendPage.GetComponent<TweenAlpha>();
    searchByFriendName = true;
    inputTextExplainLabel.text = "フレンド名を入力してください";
    searchKind = 2;

    // 招待バナー関連
    long currentTime = TimeUtil.UnixTime();
    long endTime = JsonDataCollection<Master.InviteContents>.Find(1L).endTime;
    // マスターデータをチェックして出すかどうかを判定
    if ((NetworkUtil.GetClient().inReview) || (endTime < currentTime)) {
      invitationBanner.SetActive(false);
    }

  }

  public override void Show () {
    page = friendPage;
    ActivePage();
    friendPageTweenAlpha.PlayForward();
    // Removing the handler stops a finishing fade-in from deactivating the page, and Hide adds it
    // again so only the fade-out deactivates the page.
    EventDelegate.Remove(friendPageTweenAlpha.onFinished,InactivePage);
  }

  public override void Hide () {
    // The handler is attached before the reverse starts, so it is in place when the fade-out
    // finishes.
    EventDelegate.Add(friendPageTweenAlpha.onFinished,InactivePage);
    friendPageTweenAlpha.PlayReverse();
  }

  //  フレンドウィンドウの表示
  public void FriendButton () {
    FriendWindowController windowController = InitWindow();
    windowController.InitForFriend();

    headerController.ChangeTitleSprite("title_friend_friend");
  }

  //  フォローウィンドウの表示
  public void FollowButton () {
    FriendWindowController windowController = InitWindow();
    windowController.InitForFollow();
    headerController.ChangeTitleSprite("title_friend_follow");

  }

  //  フォロワーウィンドウの表示
  public void FollowerButton () {
    FriendWindowController windowController = InitWindow();
    windowController.InitForFollower();
    headerController.ChangeTitleSprite("title_friend_follower");
  }

  public void FindFriendButton () {
    friendNameInput.value = string.Empty;
    CheckInputValue();
    searchPoPUpWindow.Show();
    headerController.ChangeTitleSprite("title_friend_friendSearch");
  }

  public void CloseSearchWindow () {
    headerController.ChangeTitleSprite("title_friend");
    searchPoPUpWindow.Hide();
  }

  public void SearchButton () {
    // The search popup is hidden first, then the list window is built with the current searchKind
    // and the typed text.
    searchPoPUpWindow.Hide();

    FriendWindowController windowController = InitWindow();
    string inputText = friendNameInput.value;
    FriendSearchParam param = new FriendSearchParam(searchKind, inputText, inputText,1,20,1);
    windowController.InitForFindFriend(param);
  }

  // ウィンドウの初期化
  private FriendWindowController InitWindow () {
    headerController.ShowBackButton();
    // ShowBackButton runs first because GameObject.Find only finds active objects.
    GameObject backButton = GameObject.Find("BackButton");
    // Every InitWindow adds CloseWindow to the click list and CloseWindow removes it, so opening
    // and closing must pair.
    EventDelegate.Add(backButton.GetComponent<UIButton>().onClick,CloseWindow);
    GameObject windowPrefab = Resources.Load("Prefabs/Menu/Friend/FriendWindow") as GameObject;
    footerController.HideFooter();
    friendPartsAlpha.PlayReverse();
    // window holds only the most recent instance, and CloseWindow acts on it.
    window = NGUITools.AddChild(friendPage, windowPrefab);
    window.SetActive(true);
    return window.GetComponentInChildren<FriendWindowController>();
  }

  // リストウィンドウを閉じる
  public void CloseWindow () {
    GameObject backButton = GameObject.Find("BackButton");
    EventDelegate.Remove(backButton.GetComponent<UIButton>().onClick,CloseWindow);
    headerController.HideBackButton();
    footerController.ShowFooter();
    friendPartsAlpha.PlayForward();
    // The window is deactivated at once and destroyed 0.2 seconds later.
    window.SetActive(false);
    headerController.ChangeTitleSprite("title_friend");
    Destroy(window,0.2f);
    if (MainPageController.autoMove) {
      // With autoMove set, closing the window jumps to the submenu stored in
      // PlayerStatus.pageStatus.
      FindObjectOfType<MainPageController>().MoveToSubmenu(PlayerStatus.pageStatus);
    }
  }

  public void SearchByFriendNameButton () {
    // 既に選択されている場合何もしない
    if (searchByFriendName) { return; }
    searchByFriendButton.normalSprite = "btn_220x52_on";
    searchByIDButton.normalSprite = "btn_220x52_off";
    searchExplainLabel.text = "フレンド名で検索します";
    inputTextExplainLabel.text = "フレンド名を入力してください";
    searchByFriendName = true;
    searchKind = 2;
    friendNameInput.value = string.Empty;
  }

  public void SearchByIDButton () {
    // 既に選択されている場合何もしない
    if (!searchByFriendName) { return; }
    searchByFriendButton.normalSprite = "btn_220x52_off";
    searchByIDButton.normalSprite = "btn_220x52_on";
    searchExplainLabel.text = "ユーザーIDで検索します";
    inputTextExplainLabel.text = "ユーザーIDを入力してください";
    searchByFriendName = false;
    searchKind = 1;
    friendNameInput.value = string.Empty;
  }

  public void CheckInputValue () {
    string inputText = friendNameInput.value.Trim();
    // Whitespace-only input such as "   " trims to length 0 and disables the button.
    searchButton.isEnabled = !(inputText.Length == 0);
  }

  /// <summary>
  /// Any status without a case gets an empty sprite name.
  /// </summary>
  public static void ChangeSpriteStatus (UISprite sprite, FollowStatus status) {
    string spriteName = string.Empty;
    switch (status) {
      case FollowStatus.Follow:
        spriteName = "mission_icon_follow";
        break;
      case FollowStatus.Follower:
        spriteName = "mission_icon_follower";
        break;
      case FollowStatus.Friend:
        spriteName = "mission_icon_friend";
        break;
      case FollowStatus.Guest:
        spriteName = "mission_icon_guest";
        break;
      default :
        break;
    }

    sprite.spriteName = spriteName;
  }

}
