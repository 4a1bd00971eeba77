/*
 * One entry in the friend list. It shows a helper's card, name, level, comment, follow status and
 * friend points, and it passes a tap on to the mission detail window.
 */
using UnityEngine;

namespace Menu.Mission
{
	public class FriendMenuButton : MonoBehaviour
	{
		[SerializeField]
		SimpleCardIcon cardIcon;
		[SerializeField]
		UISprite status;
		[SerializeField]
		UILabel level;
		[SerializeField]
		UILabel friendName;
		[SerializeField]
		UILabel comment;
		[SerializeField]
		UILabel getFPLabel;

		MissionDetailWindowController controller;
		Response.Friend friend;

		void Awake()
		{
			controller = GameObject.FindObjectOfType<MissionDetailWindowController>();
		}

		public void SetFriend(Response.Friend friend)
		{
			this.friend = friend;
			cardIcon.SetFriend(friend);
			friendName.text = friend.userName;
			level.text = string.Format("Lv {0}", friend.level);
			comment.text = friend.comment;

			var friendStatus = string.Empty;
			var fp = 0;
			// Friends give 20 points, follows and followers give 10, and guests give 5; any other
			// status leaves 0 and an empty sprite name.
			switch(friend.status)
			{
			case FollowStatus.Friend:
				friendStatus = "mission_icon_friend";
				fp = 20;
				break;
			case FollowStatus.Follow:
				friendStatus = "mission_icon_follow";
				fp = 10;
				break;
			case FollowStatus.Follower:
				friendStatus = "mission_icon_follower";
				fp = 10;
				break;
			case FollowStatus.Guest:
				fp = 5;
				friendStatus = "mission_icon_guest";
				break;
			}
			getFPLabel.text = fp.ToString();
			status.spriteName = friendStatus;
		}

		public void SelectButton()
		{
			// This uses the friend stored by SetFriend, so SetFriend must run first.
			controller.ShowDeckSelectPanel(friend);
		}
	}
}
