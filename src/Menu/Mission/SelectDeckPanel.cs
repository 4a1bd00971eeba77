/*
 * Shows the deck summary for the mission about to start: title, action-point cost, clear-rank star
 * sprite, leader skill and combined deck stats. The deck part is computed from the player's main
 * deck plus the chosen friend, and it refreshes only once a friend has been set.
 */
using UnityEngine;

namespace Menu.Mission
{
	public class SelectDeckPanel : MonoBehaviour
	{
		[SerializeField] UILabel leaderSkillLabel;
		[SerializeField] FriendPane friendPane;
		[SerializeField] UILabel missionTitle;
		[SerializeField] UILabel costLabel;
		[SerializeField] UILabel deckLabel;
		[SerializeField] UISprite clearRank;
		[SerializeField] DeckStatusRenderer deckStatus;

		Response.Friend friend;

		public void SetFriend(Response.Friend friend)
		{
			this.friend = friend;
			friendPane.SetFriend(friend);
			UpdateStatus();
		}

		/// <summary>
		/// Does nothing until SetFriend has stored a friend. It reads the main deck, takes the card
		/// at index 1 for the leader-skill label, and renders stats for the main deck combined with
		/// the friend.
		/// </summary>
		public void UpdateStatus()
		{
			if (friend == null)
				return;
			var userDeck = PlayerStatus.GetMainDeck();
			deckLabel.text = string.Format("Deck {0}", userDeck.deckNo);
			var card = userDeck[1];
			leaderSkillLabel.text = card.leaderSkill.skillName;
			var deck = new FriendDeck(userDeck, friend);
			deckStatus.SetDeck(deck);
		}

		public void SetTitle(string title)
		{
			missionTitle.text = title;
		}

		public void SetCost(long cost)
		{
			costLabel.text = string.Format("行動力 {0} 消費", cost);
		}

        /// <summary>
        /// The rank is appended to the sprite name, so rank 3 selects "mission_img_star3".
        /// </summary>
        public void SetClearRank(int rank) {
            clearRank.spriteName = string.Format("mission_img_star{0}", rank);
        }
	}
}
