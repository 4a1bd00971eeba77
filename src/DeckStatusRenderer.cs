/*
 * Copies a deck's stats into labels, and the cost label is optional.
 */
using UnityEngine;

public class DeckStatusRenderer : MonoBehaviour
{
	[SerializeField]
	UILabel hp;
	[SerializeField]
	UILabel atk;
	[SerializeField]
	UILabel def;
	[SerializeField]
	UILabel recovery;
	[SerializeField]
	UILabel cost;

	public void SetDeck(IDeck deck)
	{
		hp.text = deck.hp + "";
		atk.text = deck.atk + "";
		def.text = deck.def + "";
		recovery.text = deck.recovery + "";
		if(this.cost != null)
		{
			// Shows the deck's cost over the player's maximum, so 35 and 60 give "35/60".
			cost.text = string.Format("{0}/{1}", deck.cost, PlayerStatus.maxCost);
		}
	}
}
