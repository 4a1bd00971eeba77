/*
 * Builds request parameters from the main deck number plus one dictionary per player deck, keyed
 * deck1, deck2 and so on, that maps slots 1 to 5 to user card ids, with 0 for an empty slot.
 */
using System;
using System.Linq;
using Response;

namespace Network
{
	public class DeckParam : DefaultParam
	{
		public DeckParam(int mainDeck)
		{
			param.Add(new StringParam<int>("mainDeck", mainDeck));
			param = param.Concat(PlayerStatus.Decks.Select((e, i) => DeckToDictParam(e, i)).Cast<IParamElement>()).ToList();
		}

		private DictParam<int, long> DeckToDictParam(Response.Deck deck, int deckNum)
		{
			var dict = Enumerable.Range(1, 5).ToDictionary(j => j, j =>
			{
				var card = deck.Position(j);
				return card == null ? 0L : card.userCardId;
			});
			return new DictParam<int, long>(String.Format("deck{0}", deckNum + 1), dict);
		}
	}
}
