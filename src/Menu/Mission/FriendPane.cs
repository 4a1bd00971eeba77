/*
 * Shows the chosen friend's card and the name of its leader card's skill, looked up in master data
 * by skill id.
 */
using UnityEngine;
using Response;

namespace Menu.Mission
{
	public class FriendPane : MonoBehaviour
	{
		[SerializeField]
		SimpleCardIcon icon;
		[SerializeField]
		UILabel leaderSkillLabel;

		public void SetFriend(Friend friend)
		{
			icon.SetFriend(friend);
			var leaderSkill = JsonDataCollection<Master.LeaderSkill>.Find(friend.leaderCard.leaderSkillId);
			leaderSkillLabel.text = leaderSkill.skillName;
		}
	}
}
