/*
 * Writes a card's name, level, HP, attack, defence and recovery into labels. The name comes from
 * the master card found by cardId, and the level label is optional.
 */
using UnityEngine;
using Master;

public class CardStatusRenderer : MonoBehaviour
{
	[SerializeField]
	private UILabel cardName;
	[SerializeField]
	private UILabel cardLevel;
	[SerializeField]
	private UILabel cardHP;
	[SerializeField]
	private UILabel cardAttack;
	[SerializeField]
	private UILabel cardDeffence;
	[SerializeField]
	private UILabel cardRecovery;
	
	public void SetCard(ICardParam card)
	{
		Master.Card master = Master.Card.Find(card.cardId);
		if ( cardLevel != null )
		{
			// For example, level 12 of 40 reads Lv 12/40.
			cardLevel.text = string.Format("Lv {0}/{1}", card.level, card.maxLevel);
		}
		cardName.text = master.cardName;
		cardHP.text = card.hp.ToString();
		cardAttack.text = card.atk.ToString();
		cardDeffence.text = card.def.ToString();
		cardRecovery.text = card.recovery.ToString();
	}
}
