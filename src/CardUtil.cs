/*
 * Builds fixed decks from master card data: a debug deck of identical cards and tutorial decks
 * whose card stats are overwritten with set values.
 */
using UnityEngine;
using Master;

public class CardUtil : MonoBehaviour {

    /// <summary>
    /// Fills deck slots 1 through 5 with cards made from the same master entry, each wrapped in its
    /// own Card; slot 0 is never assigned.
    /// </summary>
    public static Response.Deck GetDebugDeck() {
        Response.Deck deck = new Response.Deck();
        for (int i = 1; i < 6; i++) {
            deck[i] = new Card(JsonDataCollection<Master.Card>.Find(0x1));
        }
        return deck;
    }

    /// <summary>
    /// Three cards go into slots 1 to 3, and each one's level, hp, atk, def and recovery replace
    /// whatever the master entry supplied.
    /// </summary>
    public static Response.Deck GetTutorialDeck() {
        Response.Deck deck = new Response.Deck();
        Card card1 = new Card(JsonDataCollection<Master.Card>.Find(0x78));
        card1.level = 80;
        card1.hp = 5511;
        card1.atk = 5642;
        card1.def = 3950;
        card1.recovery = 240;
        deck[1] = card1;

        Card card2 = new Card(JsonDataCollection<Master.Card>.Find(0x71));
        card2.level = 60;
        card2.hp = 2117;
        card2.atk = 1546;
        card2.def = 1391;
        card2.recovery = 150;
        deck[2] = card2;

        Card card3 = new Card(JsonDataCollection<Master.Card>.Find(0x43));
        card3.level = 40;
        card3.hp = 789;
        card3.atk = 491;
        card3.def = 280;
        card3.recovery = 90;
        deck[3] = card3;
        return deck;
    }

    /// <summary>
    /// Starts from the full tutorial deck, gives it deck number 1, and removes slots 2 and 3, so
    /// only the slot 1 card remains.
    /// </summary>
    public static Response.Deck GetFirstTutorialDeck () {
        Response.Deck deck = GetTutorialDeck();
        deck.SetDeckNo(1);
        deck.cards.Remove(2);
        deck.cards.Remove(3);
        return deck;
    }

}
