/*
 * Checks the card screens' sums and orderings on controller objects directly, with no server: each
 * test instance starts the engine in a fresh temporary folder and loads the master cards, Own
 * builds an owned card, and Listing gives a card list screen a fixed list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests
{
	/// <summary>The card screens' rules on the server's master cards (data/m_card.json).</summary>
	public class CardRuleTests
	{
		/// <summary>A card list screen's listing of the cards given.</summary>
		class Listing : CardListController
		{
			public Listing(IList<Card> cards)
			{
				cardList = cards;
			}
		}

		public CardRuleTests()
		{
			Engine.Start(Path.Combine(Path.GetTempPath(), "card-rules-" + Guid.NewGuid().ToString("N")));
			Master.Card.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "m_card.json")));
		}

		static Card Own(long userCardId, long cardId, long level = 1, long rank = 1)
		{
			return new Card { userCardId = userCardId, cardId = cardId, level = level, rank = rank };
		}

		[Fact]
		public void ListSortsByTheSettingThenRarityAndCardIdAndFiltersByElement()
		{
			// Elements: cards 1, 2 and 43 are 1, card 3 is 2, card 4 is 3; rarity: 43 SR, 4 R, the rest N.
			var listing = new Listing(new[] { Own(1, 2, 5), Own(2, 1, 3), Own(3, 43), Own(4, 4, 2), Own(5, 3, 4) });
			Func<long[]> cardIds = () => listing.GetPageCard().Select(c => c.cardId).ToArray();

			// The default order is element from high to low, with ties broken by rarity and then
			// card id: 4 (element 3), 3 (element 2), then 43 (SR), 1 and 2.
			Assert.Equal(new long[] { 4, 3, 43, 1, 2 }, cardIds());
			SortSetting.SetStatus("level");
			SortSetting.SetIsAscending(1);
			// Level ascending: levels 1 to 5 belong to cards 43, 4, 1, 3 and 2; then element 1
			// alone, descending: 2 (level 5), 1 (3), 43 (1).
			Assert.Equal(new long[] { 43, 4, 1, 3, 2 }, cardIds());
			SortSetting.SetIsAscending(0);
			SortSetting.SetElement(1);
			Assert.Equal(new long[] { 2, 1, 43 }, cardIds());
		}

		[Fact]
		public void PowerUpExpGivesTheBasesElementHalfAgainAndCostsLevelTimes100AMaterial()
		{
			// Card 2 (element 1, basicExp 50), card 4 (element 3, basicExp 150).
			var powerUp = new PowerUpController { baseCard = Own(1, 1, 12), materialCardList = new List<Card> { Own(2, 2, 3), Own(3, 4, 2), Own(4, 2) } };

			// Each material gives basicExp times its level, half again when its element is the
			// base's: card 2 at level 3 gives 50 × 3 × 1.5 = 225, and card 4 at level 2 gives 150
			// × 2 = 300.
			Assert.Equal(225 + 300 + 75, powerUp.CalcExp());
			Assert.Equal(12 * 100 * 3, powerUp.CalcUseMoney());
			// With base card 4 (element 3) the bonus moves: 50 × 3 = 150, 150 × 2 × 1.5 = 450, 50
			// × 1 = 50.
			powerUp.baseCard = Own(5, 4, 12);
			Assert.Equal(150 + 450 + 50, powerUp.CalcExp());
		}

		[Fact]
		public void LimitBreakCostsTheNextRankTimes10000()
		{
			var limitBreak = new LimitBreakController { baseCard = Own(1, 4) };
			// Rank 1 to 2 costs 2 × 10000; from rank 3, the next rank 4 costs 40000.
			Assert.Equal(20000, limitBreak.CalcUseMoney());
			limitBreak.baseCard = Own(1, 4, 1, 3);
			Assert.Equal(40000, limitBreak.CalcUseMoney());
		}

		[Fact]
		public void SkillConditionsHiddenForACardWithoutSkillsShowTheNextCardsSkills()
		{
			Master.LeaderSkill.Load("[{\"leaderSkillId\":0},{\"leaderSkillId\":1,\"targetParam\":5}]");
			Master.MemberSkill.Load("[{\"memberSkillId\":0},{\"memberSkillId\":1,\"targetElement\":1,\"targetParam\":3}]");
			var leader = new GameObject("leaderSkill").AddComponent<LeaderSkillCondition>();
			var member = new GameObject("memberSkill").AddComponent<MemberSkillCondition>();
			// Skill 0, with no target, goes before skill 1, so whatever the first call hides must
			// show again for the second.
			foreach (var id in new[] { 0, 1 }) {
				leader.SetSkill(Master.LeaderSkill.Find(id));
				member.SetSkill(Master.MemberSkill.Find(id));
			}

			var condition = leader.transform.Find("condition").GetComponent<UILabel>();
			Assert.Equal(new[] { true, true, true }, new Behaviour[] { condition, member.transform.Find("icon").GetComponent<UISprite>(), member.transform.Find("numLabel").GetComponent<UILabel>() }.Select(w => w.enabled));
			Assert.Equal("5%", condition.text);
		}

		[Fact]
		public void SalePriceIsTheMastersSalePriceTimesLevel()
		{
			Assert.Equal(50 + 150 * 3 + 300 * 2, CardSellController.CalcPrice(new List<Card> { Own(1, 2), Own(2, 4, 3), Own(3, 43, 2) }));
			Assert.Equal(0, CardSellController.CalcPrice(new List<Card>()));
		}
	}
}
