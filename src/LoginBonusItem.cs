/*
 * Draws one day of the login bonus: a card icon for card rewards, or a sprite for gold, friend
 * points and stones, plus a received mark. The get effect is added as a child, and
 * StopGetAnimation stops every particle system under the item, including that effect's.
 */
using UnityEngine;

public class LoginBonusItem : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private GameObject cardIcon;
    [SerializeField]
    private UISprite itemSprite;
    [SerializeField]
    private UISprite getSprite;
    [SerializeField]
    private GameObject effectPrefab;
    [SerializeField]
    private UILabel dayLabel;
    #endregion


    /// <summary>
    /// Scale applied to the whole item on every SetItem call.
    /// </summary>
    private Vector3 iconSizeRatio = Vector3.one * 0.8F; //アイコンのサイズ

    private void Awake()
    {
        // dayLabel may be unassigned on some instances, so it is cleared only when present.
        if (dayLabel != null) {
            dayLabel.text = string.Empty;
        }
    }

    // IDの整合性を要チェック
    public void SetItem(Master.LoginBonusDetail bonus, bool isGet)
    {
        //アイテムのサイズ変更
        gameObject.transform.localScale = iconSizeRatio;

        PresentState itemType = (PresentState)bonus.rewardType;
        cardIcon.SetActive(itemType == PresentState.Card);
        // The card icon and the sprite are exclusive. For a type without a case, the sprite is
        // shown with whatever name it already had.
        itemSprite.alpha = itemType == PresentState.Card ? 0 : 1;
        getSprite.alpha = isGet ? 1 : 0;

        switch (itemType)
        {
            case PresentState.Card:
                Card card = new Card(Master.Card.Find(bonus.rewardId));
                cardIcon.GetComponent<SimpleCardIcon>().SetCard(card);
                break;
            case PresentState.Money:
                itemSprite.spriteName = "present_icon_Gold";
                break;
            case PresentState.FriendPoint:
                itemSprite.spriteName = "present_icon_FP";
                break;
            case PresentState.Stone:
                itemSprite.spriteName = "present_icon_evaStone";
                break;
            default:
                break;

        }
    }

    public void SetDayLabel(string text)
    {
        dayLabel.text = text;
    }

    //アイテムを出さないやつ　変更の可能性、なし。
    public void SetNoItem()
    {
        cardIcon.SetActive(false);
        itemSprite.alpha = 0;
    }

    //今日のボーナスでの表示に使われるやつ
    public void PlayGetAnimation()
    {
        getSprite.alpha = 0;
        NGUITools.AddChild(gameObject, effectPrefab);
    }

    //ウィンドウを閉じるときとかに使われます
    public void StopGetAnimation()
    {
        foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>())
        {
            p.Stop();
        }
    }
}
