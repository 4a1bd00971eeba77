/*
 * Drives the card submenu. Show activates the page and plays the button, page and charm tweens
 * forward, and Hide plays them back and defers InactivePage by the animation time. Each card
 * action blocks touches, swaps the header title, loads its scene additively and hides the charm
 * and footer while showing the back button. RemoveCardPage undoes these steps when leaving a card
 * scene and then calls Show again. The header is found by type in Awake, and the footer is found
 * by object name.
 */
using UnityEngine;
using System.Collections;

public class CardMenuController : SubMenuController {
  /// <summary>
  /// This one value sets the button tween durations, the delay before Hide deactivates the page,
  /// and the wait before a loaded scene activates, so all three stay in step when it changes.
  /// </summary>
  private const float CARD_MENU_ANIMATION_TIME = 0.3f;

  [SerializeField]
  private TweenPosition rightButtonsTweenPosition;
  [SerializeField]
  private TweenPosition leftButtonsTweenPosition;
  [SerializeField]
  private TweenAlpha charmTweenAlpha;
  [SerializeField]
  private GameObject cardMenuPage;

  private HeaderController headerController;
  private FooterButtonController footerController;

  private void Awake () {
    headerController = FindObjectOfType<HeaderController>();

    rightButtonsTweenPosition.duration = CARD_MENU_ANIMATION_TIME;
    leftButtonsTweenPosition.duration = CARD_MENU_ANIMATION_TIME;

    // The footer is found by object name, so an active object named FooterFrame must exist when
    // Awake runs, because GameObject.Find skips inactive objects.
    footerController = GameObject.Find("FooterFrame").GetComponent<FooterButtonController>();

  }

  public override void Show () {
    page = cardMenuPage;
    // The page is activated before the tweens start, so they play on a visible object.
    page.SetActive(true);
    rightButtonsTweenPosition.PlayForward();
    leftButtonsTweenPosition.PlayForward();
    cardMenuPage.GetComponent<TweenAlpha>().PlayForward();
    charmTweenAlpha.PlayForward();
    // At tutorial step 3, opening this menu hands off to TutorialMenuController.PowerUpTutorial2.
    if (PlayerStatus.tutorialId == 3) {
      FindObjectOfType<TutorialMenuController>().PowerUpTutorial2();
    }
  }

  public override void Hide () {
    RemoveButtonTween();
    cardMenuPage.GetComponent<TweenAlpha>().PlayReverse();
    charmTweenAlpha.PlayReverse();
    // Invoke finds InactivePage by its name string, so renaming that method silently stops the
    // page from being deactivated after the fade.
    Invoke("InactivePage", CARD_MENU_ANIMATION_TIME);
  }

  /// <summary>
  /// This is overridden with no body, so calls through the base type do nothing here.
  /// </summary>
  public override void MoveToCardMenu() {

  }

  private void RemoveButtonTween () {
    rightButtonsTweenPosition.PlayReverse();
    leftButtonsTweenPosition.PlayReverse();
  }

  public void CardList () {
    controller.UseTouchBlocker(0.5f);
    headerController.ChangeTitleSprite("title_card_cardList");

    // The coroutine only starts here, and RemovePartsTween runs at once while the scene load is
    // still waiting.
    StartCoroutine(LoadLevelAdditiveAsync("CardList"));
    RemovePartsTween();
  }

  public void Formation () {
    controller.UseTouchBlocker(0.5f);
    headerController.ChangeTitleSprite("title_card_deckFomation");

    StartCoroutine(LoadLevelAdditiveAsync("CardFormation"));
    RemovePartsTween();
  }

  /// <summary>
  /// Unlike the other actions, this one loads no scene and leaves the header and footer as they
  /// are.
  /// </summary>
  public void PictureBook () {
	controller.UseTouchBlocker(0.5f);
  }

  public void PowerUp () {
    controller.UseTouchBlocker(0.5f);
    headerController.ChangeTitleSprite("title_card_cardPowerUP");

    StartCoroutine(LoadLevelAdditiveAsync("cardPowerUp"));
    RemovePartsTween();
  }


  public void LimitBreak () {
    controller.UseTouchBlocker(0.5f);
    headerController.ChangeTitleSprite("title_card_cardEvolution");

    StartCoroutine(LoadLevelAdditiveAsync("cardLimitBreak"));
    RemovePartsTween();
  }

  public void Sellout () {
    controller.UseTouchBlocker(0.5f);
    headerController.ChangeTitleSprite("title_card_cardSell");

    StartCoroutine(LoadLevelAdditiveAsync("cardSell"));
    RemovePartsTween();
  }

  public void Library () {
    controller.UseTouchBlocker(0.5f);
    headerController.ChangeTitleSprite("title_card_cardCorection");
    StartCoroutine(LoadLevelAdditiveAsync("library"));
    RemovePartsTween();
  }

  /// <summary>
  /// RemoveCardPage reverses each of these three steps.
  /// </summary>
  private void RemovePartsTween () {
    charmTweenAlpha.PlayReverse();
    footerController.HideFooter();
    headerController.ShowBackButton();
  }

  public void MyPage () {
    GameObject.Find("MainPageController")
      .GetComponent<MainPageController>()
      .MoveToMenu();
  }

  /// <summary>
  /// The objects added by the card scenes are found by the names CardBackGround and UI. When
  /// autoMove is set, the method then moves straight to the card submenu.
  /// </summary>
  public void RemoveCardPage () {
    NGUITools.Destroy(GameObject.Find("CardBackGround"));
    NGUITools.Destroy(GameObject.Find("UI"));
    GameObject.Find("CardIconGridController")
      .GetComponent<CardIconHolder>()
      .InactiveCardIconCamera();
    headerController.ChangeTitleSprite("title_card");
    headerController.HideBackButton();
    footerController.ShowFooter();
    charmTweenAlpha.PlayForward();
    Show();

    if (MainPageController.autoMove) {
      FindObjectOfType<MainPageController>().MoveToSubmenu(PageStatus.Card);
    }
  }


  /// <summary>
  /// With a Pro license the scene loads asynchronously, with activation held back for the animation
  /// time so it appears only after the buttons slide out. Without a Pro license it loads
  /// synchronously at once. In both cases the buttons tween out first.
  /// </summary>
  IEnumerator LoadLevelAdditiveAsync (string sceneName) {
    RemoveButtonTween();
    if (Application.HasProLicense()) {
      AsyncOperation ao = Application.LoadLevelAdditiveAsync(sceneName);
      // With allowSceneActivation set to false, Unity finishes loading but holds activation until
      // it is set back to true.
      ao.allowSceneActivation = false;
      yield return new WaitForSeconds(CARD_MENU_ANIMATION_TIME);
      ao.allowSceneActivation = true;
    } else {
      Application.LoadLevelAdditive(sceneName);
    }
  }
}
