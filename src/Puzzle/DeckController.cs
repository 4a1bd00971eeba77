/*
 * Builds the battle party and answers skill and stat queries about it. Start waits for master
 * data, then puts the leader (slot 1), the friend and the non-null cards of slots 2 to 5 into the
 * card container. It stores the friend in slot 6, sets the total HP, initializes synchro and hands
 * the deck to the pause panel. The other methods work on the resulting members list, which Start
 * must fill before any of them is called. Abnormal conditions block a member from skills or from
 * stats, depending on the condition type.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Puzzle
{
	public class DeckController : SingletonMonoBehaviour<DeckController>
	{
		private IDictionary<int, Card> _deck;

		private CardContainer container;

		private List<MemberCard> members;

		private IList<LeaderCard> leaders;

		public IDictionary<int, Card> Deck
		{
			get
			{
				// Built once. Without decks it uses the debug deck's dictionary itself. Otherwise
				// it copies the main deck's dictionary, so writes such as slot 6 leave the main
				// deck untouched.
				return this._deck ?? (this._deck = (PlayerStatus.Decks == null
					? CardUtil.GetDebugDeck().cards
					: new Dictionary<int, Card>(PlayerStatus.GetMainDeck().cards)));
			}
		}

		IEnumerator Start()
		{
			// Master data must be ready before Master.Card.Find and the container are used.
			yield return SingletonMonoBehaviour<Master.MasterInitializer>.Instance.WaitForInit();
			
			this.container = SingletonMonoBehaviour<CardContainer>.Instance;

			// With no friend data, master card 1 stands in as the friend.
			var friend = SingletonMonoBehaviour<BattleSerializeData>.Instance.friend != null
				? new Card(SingletonMonoBehaviour<BattleSerializeData>.Instance.friend.leaderCard)
				: new Card(Master.Card.Find(1));

			this.leaders = new List<LeaderCard>();

			var leaderIcon = this.container.SetLeader(this.Deck[1]);
			this.leaders.Add(leaderIcon);

			var friendIcon = this.container.SetFriend(friend);
			this.leaders.Add(friendIcon);

			this.members = new List<MemberCard>();
			this.members.Add(leaderIcon);
			this.members.Add(friendIcon);
			// Member order is leader, friend, then the cards from slots 2 to 5.
			this.members.AddRange(this.container.SetMembers(
				this.Deck.Where(x => 1 < x.Key && x.Key <= 5 && x.Value != null)
					.Select(x => x.Value).ToList()));

			this.container.Reposition();

			// The friend is added after the icons are set, so the HP sum and the pause panel
			// include it. For example, 5 cards with 1000 HP each plus a friend with 800 HP gives
			// 5800.
			this.Deck[6] = friend;

			var hp = 0;
			// A null card in slots 2 to 5 is skipped here too, and in the pause panel's list.
			foreach (var pair in this.Deck.Where(x => x.Value != null))
			{
				hp  += (int)pair.Value.hp;
			}

			SingletonMonoBehaviour<PlayerStatusController>.Instance.SetHp(hp);

			SingletonMonoBehaviour<SynchroController>.Instance.Init();

			SingletonMonoBehaviour<OverlayController>.Instance.pausePanel.SetDeckCards(this.Deck.Values.Where(c => c != null).ToList());
		}

		public void AddAbnormalCondition(Master.AbnormalCondition cond)
		{
			this.container.AddAbnormalCondition(cond.type);
			var affected = this.GetTargetCard(cond.RandomCount());

			foreach (var card in affected)
			{
				card.SetAbnormalCondition(cond);
			}
		}

		private IEnumerable<MemberCard> SkillAvailables()
		{
			return this.members.Where(m => m.StatusType != Master.AbnormalCondition.Type.MemberSkillStan);
		}

		private IEnumerable<MemberCard> StatusAvailables()
		{
			return this.members.Where(m => m.StatusType != Master.AbnormalCondition.Type.StatusStan);
		}

		/// <summary>
		/// Random sort keys shuffle the members that have no condition, then up to count of them
		/// are taken. If fewer are free, fewer are returned.
		/// </summary>
		private IEnumerable<MemberCard> GetTargetCard(int count)
		{
			System.Random gen = new System.Random();

			return this.members.Where(m => m.StatusType == Master.AbnormalCondition.Type.None)
				.OrderBy(e => gen.Next())
				.Take(count);
		}

		public void ActivateAutoSkill(IList<Piece> pieces)
		{
			foreach (var card in this.SkillAvailables())
			{
				card.Activate(pieces);
			}
		}

		public void CancelSkill()
		{
			foreach (var card in this.members)
			{
				card.Cancel();
			}
		}

		public int CountInvokableSkill(IList<Piece> pieces)
		{
			return this.SkillAvailables()
				.Count(icon => icon.WillActivate(pieces));
		}

		public IDictionary<Piece.Type, long> GetDeckAttack()
		{
			// Attack is summed per attribute. For example, two members of attribute 2 with 100 and
			// 150 atk give 250 under (Piece.Type)2.
			var dict = this.StatusAvailables()
				.GroupBy(m => m.card.attribute)
				.ToDictionary(
					e => (Piece.Type)e.Key,
					e => e.Select(m => m.card.atk).Sum());

			// Recovery sums all members, including status-stunned ones, unlike attack and defense.
			dict[Piece.Type.Heal] = this.members
				.Select(m => m.card.recovery)
				.Sum();

			return dict;
		}

		public void ResetAbnormalCondition()
		{
			foreach (var card in this.members)
			{
				card.ResetAbnormalCondition();
			}
		}

		public int GetDeckDef()
		{
			return
				(int)
				this.StatusAvailables()
					.Select(m => m.card.def)
					.Sum();
		}
	}
}
