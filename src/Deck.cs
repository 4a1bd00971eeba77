/*
 * Fills five card icons from one player deck and keeps that deck's number.
 */
using UnityEngine;

public class Deck : MonoBehaviour
{
	public int deckNo{ get; private set; }

	public void SetDeck(int deckNum)
	{
		var deck = PlayerStatus.Decks[deckNum];
		deck.UpdateStatus();
		deckNo = (int)deck.deckNo;
		// Positions 1 to 5 map to children 0 to 4, and an empty position clears its icon.
		for(int i = 1; i <= 5; i++)
		{
			var cardIcon = transform.GetChild(i - 1).GetComponent<SimpleCardIcon>();
			var card = deck.Position(i);
			if (card == null)
			{
				cardIcon.NoIcon();
			}
			else
			{
				cardIcon.SetCard(deck[i]);
			}
		}
	}
}
