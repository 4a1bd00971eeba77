/*
 * Parses a gacha entry and its list of recommended cards, each holding a card id and an image
 * path.
 */
using System.Collections;
using System.Collections.Generic;

namespace Response
{
	public class Gacha : JsonData<Gacha>
	{
		[JsonField]
		public long gachaId { get; private set; }
		[JsonField]
		public bool isFirst { get; private set; }

		public List<RecommendCard> recommendCards;

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
			// A new list on each parse, so parsing again replaces the earlier cards rather than
			// adding to them.
			recommendCards = new List<RecommendCard>();
			foreach (IDictionary json in (IList)jsonObject["recommendCardList"])
			{
				RecommendCard recommendCard = new RecommendCard();
				recommendCard.Parse(json);
				recommendCards.Add(recommendCard);

			}
		}
	}

	public class RecommendCard : JsonData<RecommendCard>
	{
		[JsonField]
		public long cardId { get; private set; }
		[JsonField]
		public string imagePath { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
