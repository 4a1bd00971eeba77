/*
 * Draws a card's experience gauge. The level is derived from total experience and rarity, and the
 * bar shows progress through that level, or a full gauge at max level. A second bar can preview
 * how far added experience would carry within the current level.
 */
using UnityEngine;
using Master;

public class CardLevelBar : MonoBehaviour
{
	[SerializeField]
	private UILabel needExp;
	[SerializeField]
	private UISprite bar;
	[SerializeField]
	private UISprite expectionBar;

	public void InitBar(ICardParam card)
	{
		int exp = (int)card.exp;
		CardLevel cardLevel = CardLevel.GetCardLevelFromAccumulateExp((int)card.rarityId, exp);
		int maxLevel = (int)card.maxLevel;
		// At max level the taller MAX gauge is shown full, with no next text.
		if ( maxLevel == cardLevel.level )
		{
			bar.spriteName = "card_EXPgage_LvMAX";
			
			bar.height = 26;
			
			bar.fillAmount = 1.0f;
			needExp.text = string.Empty;
		}
		else
		{
			bar.spriteName = "card_EXPgage_Normal";
			
			bar.height = 14;
			// Example: a level that starts at 300 total exp and needs 200 more, with the card at
			// 350, gives next 150 and a fill of InverseLerp(300, 500, 350) = 0.25.
			int next = (int)(cardLevel.accumulateExp + cardLevel.necessaryExp - exp);
			needExp.text = (string.Format("next {0}", next));
			
			bar.fillAmount = Mathf.InverseLerp(cardLevel.accumulateExp, cardLevel.accumulateExp + cardLevel.necessaryExp, exp);
		}
	}
	
	public void ShowExpectationValue (ICardParam card, int getExp)
	{
		expectionBar.alpha = 1;
		expectionBar.GetComponent<TweenAlpha>().enabled = true; 
		int exp = (int)card.exp;
		CardLevel cardLevel = CardLevel.GetCardLevelFromAccumulateExp((int)card.rarityId, exp);
		// InverseLerp clamps to 0..1, so a gain beyond the current level shows as a full bar and
		// does not carry into the next level.
		expectionBar.fillAmount = Mathf.InverseLerp(cardLevel.accumulateExp, cardLevel.accumulateExp + cardLevel.necessaryExp, exp+getExp);
	}
	
	public void HideExpectationValue()
	{
		expectionBar.alpha = 0;
		expectionBar.GetComponent<TweenAlpha>().enabled = false;
	}
}
