/*
 * Sort-settings pop-up. Each button writes order, attribute or sort target straight into
 * SortSetting and repaints its group. Each Update method compares each child's ValueHolder value
 * with the current setting to pick the on or off sprite. Closing always re-sorts the list through
 * ExecuteSort, and moves the list camera back to its start position only when a setting changed
 * while the window was open.
 */
using UnityEngine;

public class SortWindowController : MonoBehaviour {

	private const string ON_BUTTON_SPRITE = "btn_220x52_on";

	private const string OFF_BUTTON_SPRITE = "btn_220x52_off";
	
	[SerializeField]
	private CardListController cardListController;

	[SerializeField]
	private PopUpWindow window;

	[SerializeField]
	private GameObject orderButtons;

	[SerializeField]
	private GameObject attributeButtons;

	[SerializeField]
	private GameObject statusButtons;

	[SerializeField]
	private GameObject cardList;

    /// <summary>
    /// Reset on each open and set by any change. CloseSortWindow reads it to decide whether to
    /// reset the camera.
    /// </summary>
    private bool changeFlag;

	public void InitSortWindow()
	{
		window.Show();

		UpdateOrderButton();

        UpdateAttributeButton();

        UpdateStatusButton();

        changeFlag = false;
	}

	/// <summary>
	/// The value 1 means ascending in GetPageCard; any other value sorts from high to low.
	/// </summary>
	public void ChangeTargetOrder(int isAscending)
    {
        changeFlag = true;

        SortSetting.SetIsAscending(isAscending);

        UpdateOrderButton();
    }

    /// <summary>
    /// 属性切り替えメソッド
    /// </summary>
    public void ChangeAttribute(int index)
    {
        changeFlag = true;

        SortSetting.SetElement(index);

        UpdateAttributeButton();
    }

	/// <summary>
    /// ソートボタン切り替えメソッド
    /// </summary>
    public void ChagneTarget(string targetName, string targetLabel)
    {
        // targetName has to match a public Card property name, because GetPageCard looks it up by
        // reflection. The label reaches the sort button at the next ExecuteSort, through
        // SetSortButtonLabel.
        changeFlag = true;

        SortSetting.SetStatus(targetName);

        SortSetting.SetButtonLabel(targetLabel);

        UpdateStatusButton();
    }

    public void UpdateOrderButton()
    {
        foreach (Transform child in orderButtons.transform)
        {
            UIButton button = child.GetComponent<UIButton>();
            ValueHolder valueHolder = child.GetComponent<ValueHolder>();

            // Children without a UIButton are skipped; the order and attribute groups expect a
            // ValueHolder on every child that has a button.
            if (button != null)
            {
                if(valueHolder.intValue == SortSetting.IsAscending())
                {
                    button.normalSprite = ON_BUTTON_SPRITE;
                }
                else
                {
                    button.normalSprite = OFF_BUTTON_SPRITE;
                }
            }
        }
    }

    public void UpdateAttributeButton()
    {
        foreach (Transform child in attributeButtons.transform)
        {
            UIButton button = child.GetComponent<UIButton>();
            ValueHolder valueHolder = child.GetComponent<ValueHolder>();

            if (button != null)
            {
                if(valueHolder.intValue ==  SortSetting.GetElement())
                {
                    // Attribute buttons keep their own sprite names and only swap the substring
                    // "off" for "on" or back; Replace changes every occurrence in the name.
                    button.normalSprite = button.normalSprite.Replace("off", "on");
                }
                else
                {
                    button.normalSprite = button.normalSprite.Replace("on", "off");
                }
            }
        }
    }

    public void UpdateStatusButton()
    {
        foreach (Transform child in statusButtons.transform)
        {
            UIButton button = child.GetComponent<UIButton>();
            ValueHolder valueHolder = child.GetComponent<ValueHolder>();

            if (button != null && valueHolder != null)
            {
                if(valueHolder.stringValue == SortSetting.GetStatus())
                {
                    button.normalSprite = ON_BUTTON_SPRITE;
                }
                else
                {
                    button.normalSprite = OFF_BUTTON_SPRITE;
                }

            }
        }
    }

    public void CloseSortWindow()
    {
        if (changeFlag)
        {
            // Resetting only after a change keeps the scroll position when the window closes with
            // no changes.
            cardListController.InitCardListCameraPosition();
        }

        cardListController.ExecuteSort();

        window.Hide();
    }

}
