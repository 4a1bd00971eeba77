/*
 * Shows one card in the power-up view. Init fills the status, the icon with its limit-break badge,
 * the level bar and the remaining limit-break count. SetAfterValueForPowerUp previews the
 * resulting level, and SetResultValueForPowerUP redraws the view from the upgraded card. Init must
 * run first, because the preview and the experience calculation read the card it stores.
 */
using UnityEngine;
using Master;

public class CardDetailSprite : MonoBehaviour
{
	[SerializeField]
	private SimpleCardIcon cardIcon;
	[SerializeField]
	private UILabel cardMaxLevel;
	[SerializeField]
	private UISprite cardExpValue;
	[SerializeField]
	private UILabel expToNextLevel;
	[SerializeField]
	private UILabel afterLevel;
	[SerializeField]
	private GameObject levelUpArrow;
	[SerializeField]
	private UILabel restLimitBreakCount;
	
	[SerializeField]
	private CardStatusRenderer statusRenderer;
	[SerializeField]
	private CardLevelBar levelBar;
	
	private Card card;

	public void Init(Card card)
	{
		statusRenderer.SetCard(card);
		this.card = card;
		
		cardIcon.SetCard(card);
		cardIcon.AddLimitBreak();
		cardIcon.RemovePlusIcon();

		afterLevel.alpha = 0;
		levelUpArrow.SetActive(false);
		
		levelBar.InitBar(card);

		if ( restLimitBreakCount )
		{
			// The label is optional. With rank 1 the count reads 4 - 1 = 3.
			restLimitBreakCount.text = string.Format("残{0}", Card.MAX_LIMIT_BREAK_LEVEL - card.rank);
		}
	}
	
	public void SetAfterValueForPowerUp(int resultLevel, int maxLevel)
	{
		afterLevel.alpha = 1f;
		// The preview appears only when the level would rise. For example, level 10 with result 45
		// and max 40 shows Lv 40/40 with the arrow, while a result of 10 hides both.
		if ( card.level < resultLevel )
		{
			afterLevel.alpha = 1f;
			resultLevel = Mathf.Min(resultLevel, maxLevel);
			afterLevel.text = string.Format("Lv {0}/{1}", resultLevel, maxLevel);
			levelUpArrow.SetActive(true);
		}
		else
		{
			levelUpArrow.SetActive(false);
			afterLevel.alpha = 0;
		}
	}
	
	public void SetResultValueForPowerUP(Card card)
	{
		statusRenderer.SetCard(card);
		
		afterLevel.alpha = 0;
		levelUpArrow.SetActive(false);
		
		cardIcon.SetCard(card);
		cardIcon.RemovePlusIcon();
		
		levelBar.InitBar(card);
	}

	/// <summary>
	/// Experience still needed for the next level: the accumulated total required for level + 1 at
	/// this rarity, minus the current exp.
	/// </summary>
	public int CalcNextExpValue ()
	{
		int nextLevelExp = CardLevel.GetAccumulateExpFromLevel((int)card.master.rarityId, (int)card.level + 1);
		
		return nextLevelExp-(int)card.exp;
	}
	
}
