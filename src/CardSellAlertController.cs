/*
 * Pop-up that lists a given set of cards in a grid of icons, filled by child position.
 * CardSellController uses it to show the rarer cards of a pending sale before selling. Show and
 * Hide go through the PopUpWindow on the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CardSellAlertController : MonoBehaviour {

    [SerializeField]
    private GameObject sellCardGrid;

    public void SetSellCard(List<Card> cards)
    {
        int index = 0;
        foreach (Transform child in sellCardGrid.transform)
        {
            SimpleCardIcon cardIcon = child.GetComponent<SimpleCardIcon>();
            // Each icon is resized before being filled. Children past the end of the list become
            // empty and lose the limit-break mark.
            cardIcon.Resize(100);
            if (index < cards.Count)
            {
                cardIcon.SetCard(cards[index]);
                cardIcon.AddLimitBreak();
            }
            else
            {
                cardIcon.NoIcon();
                cardIcon.RemoveLimitBreak();
            }
            index++;
        }
    }

    /// <summary>
    /// 売却確認ウインドウを表示するメソッド
    /// </summary>
    public void Show()
    {
        GetComponent<PopUpWindow>().Show();
    }

    /// <summary>
    /// 売却確認ウインドウを非表示にするメソッド
    /// </summary>
    public void Hide()
    {
        GetComponent<PopUpWindow>().Hide();
    }
}
