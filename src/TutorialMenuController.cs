/*
 * Drives the power-up tutorial on the menu. PowerUpTutorial2 shows a message, swaps in a fixed
 * card list and disables every header, side and footer button except the power-up button. That
 * button's click runs PowerUpTutorial3, which hides the pointer and the message. PowerUpTutorial4
 * then moves to stage select with the footer still disabled. The message window is created lazily
 * and reused.
 */
using Master;
using Network;
using Puzzle;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMenuController : MonoBehaviour {

    [SerializeField]
    private GameObject messageWindowRoot;

    [SerializeField]
    private UIButton[] headerButtons;

    [SerializeField]
    private GameObject messageWindowPrefab;

    [SerializeField]
    private GameObject pointerPrefab;

    private MessageWindow _messageWindow;

    [SerializeField]
    private GameObject footerButtons;

    [SerializeField]
    private GameObject footerPointer;

    [SerializeField]
    private UIButton backButton;

    [SerializeField]
    private GameObject cardGrid;

    [SerializeField]
    private UILabel level;

	[SerializeField]
	private Collider levelCollider;

	#region 軽チュートリアル コントローラルメソッド
    public MessageWindow messageWindow
    {
        get
        {
            // Created on first access only, under messageWindowRoot at its origin with a Footer
            // offset of 130; later reads return the same window.
            if (_messageWindow == null)
            {
                GameObject obj = NGUITools.AddChild(messageWindowRoot, messageWindowPrefab);
                obj.transform.localPosition = Vector3.zero;
                obj.AddComponent<Footer>().relativeY = 130f;
                _messageWindow = obj.GetComponent<MessageWindow>();
            }
            return _messageWindow;
        }

    }

    public void PowerUpTutorial2()
    {
        level.text = "2";

        levelCollider.enabled = false;

        messageWindow.SetText("今のままでは使徒に勝つのは難しいかもしれない...\nデッキを強化しましょう");
        messageWindow.Open();
        messageWindow.OpenMessage();

        foreach (UIButton button in headerButtons)
        {
            button.isEnabled = false;
        }

        // The card list is replaced, not extended, so any earlier cards are dropped.
        PlayerStatus.cardList = new List<Card>();
        Card cordUnitCard = new Card(JsonDataCollection<Master.Card>.Find(120));
        cordUnitCard.maxLevel = 60;
        cordUnitCard.level = 1;
        PlayerStatus.cardList.Add(cordUnitCard);
        Card baseCard = new Card(JsonDataCollection<Master.Card>.Find(119));
        baseCard.maxLevel = 1;
        baseCard.level = 1;
        // All three entries refer to the same baseCard object.
        for (int i = 0; i < 3; i++)
        {
            PlayerStatus.cardList.Add(baseCard);
        }
        PlayerStatus.maxCardNum = 25;
        FindObjectOfType<CardIconHolder>().AdjustIconNum(21);

        // GameObject.Find only returns active objects, so both side button groups must be active
        // when this runs.
        GameObject rightSideButtons = GameObject.Find("RightSideButton");
        GameObject leftSideButtons = GameObject.Find("LeftSideButton");

        foreach (Transform t in rightSideButtons.transform)
        {
            UIButton button = t.GetComponent<UIButton>();
            if (t.name.Equals("PowerUpButton"))
            {
                // PowerUpTutorial3 is added alongside the button's existing click handlers rather
                // than replacing them.
                EventDelegate.Add(button.onClick, PowerUpTutorial3);
            }
            else
            {
                button.isEnabled = false;
            }
        }

        foreach (Transform t in leftSideButtons.transform)
        {
            UIButton button = t.GetComponent<UIButton>();
            button.isEnabled = false;
        }
        foreach (Transform button in footerButtons.transform)
        {
            button.GetComponent<CustomUIButton>().isEnabled = false;
        }

        GameObject.Find("CardPagePointer").GetComponent<TweenAlpha>().PlayForward();
   }

    public void PowerUpTutorial3()
    {
        // Once deactivated, the pointer can no longer be found by name.
        GameObject.Find("CardPagePointer").SetActive(false);
        backButton.isEnabled = false;
        messageWindow.Close();
    }

    public void PowerUpTutorial4()
    {
        FindObjectOfType<MainPageController>().MoveToStageSelect();
        // Footer buttons stay disabled on the stage select page.
        foreach (Transform button in footerButtons.transform)
        {
            button.GetComponent<CustomUIButton>().isEnabled = false;
        }
        FindObjectOfType<HeaderController>().SetPageTitle(PageStatus.StageSelect);
    }
	#endregion 軽チュートリアル コントローラルメソッド

}
