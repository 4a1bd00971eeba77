/*
 * Combines a deck's totals with a friend's leader card so the pair reads as one IDeck: each stat
 * is the deck value plus the leader card's value, cast to int.
 */
using UnityEngine;
using Master;
using Response;

public class FriendDeck : IDeck {
	Response.Deck deck;
	Response.Friend friend;

	public FriendDeck(Response.Deck deck, Response.Friend friend) {
		this.deck = deck;
		this.friend = friend;
	}

	public int atk { get {
			return deck.atk + (int)friend.leaderCard.atk;
		} }

	public int def { get {
			return deck.def + (int)friend.leaderCard.def;
		} }

	public int hp { get {
			return deck.hp + (int)friend.leaderCard.hp;
		} }

	public int recovery { get {
			return deck.recovery + (int)friend.leaderCard.recovery;
		} }

	public int cost { get {
			return deck.cost + (int)friend.leaderCard.cost;
		} }
}
