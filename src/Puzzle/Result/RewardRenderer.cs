/*
 * Fills a reward line's icon and label from a master reward according to its type. A card shows
 * its name and a card back chosen by rarity, and the currency types show their amount next to a
 * fixed icon.
 */
namespace Puzzle.Result
{
  using UnityEngine;

  public class RewardRenderer : MonoBehaviour
  {
    [SerializeField] UISprite icon = null;
    [SerializeField] UILabel label = null;
    
    /// <summary>
    /// Indexed by rarityId minus one, so rarity 1 selects the first entry. Valid rarity ids
    /// therefore run from 1 to 4.
    /// </summary>
    static string[] rarityName = new string[] { "N", "R", "SR", "UR" };
    public void SetReward( Master.IReward reward )
    {
      switch(reward.RewardType)
      {
      case Master.RewardType.Card:
        var card = Master.Card.Find(reward.rewardId);
        label.text = string.Format( "{0}獲得", card.cardName );
        icon.spriteName = string.Format ("cardback_{0}", rarityName[card.rarityId - 1]);
        break;
      // Item rewards change neither the label nor the icon, so both keep whatever they held
      // before.
      case Master.RewardType.Item:
        break;
      case Master.RewardType.Gold:
        label.text = string.Format( "{0}ゴールド獲得", reward.rewardNum );
        icon.spriteName = "present_icon_Gold";
        break;
      case Master.RewardType.FP:
        label.text = string.Format( "フレンドポイント {0}獲得", reward.rewardNum );
        icon.spriteName = "present_icon_FP";
        break;
      // Experience sets only the label, and the icon keeps its previous sprite.
      case Master.RewardType.Exp:
        label.text = string.Format( "経験値 {0}獲得", reward.rewardNum );
        break;
      case Master.RewardType.Stone:
        label.text = string.Format( "エヴァストーン {0}個 獲得", reward.rewardNum );
        icon.spriteName = "present_icon_evaStone";
        break;
      }
    }
  }
}
