/*
 * Adds a FriendMenuButton under the scroll grid for each friend. In the tutorial it also puts a
 * blinking hand on the first button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Response;
using Puzzle;

namespace Menu.Mission
{
	public class FriendSelectPanel : MonoBehaviour
	{
		const int FRIEND_NUM = 10;
		[SerializeField]
		GameObject handPrefab;
		[SerializeField]
		GameObject friendMenuButtonPrefab;
		[SerializeField]
		UIGrid friendScrollView;

		public void SetFriends(IList<Response.Friend> friends)
		{
			if (PlayerStatus.cardList == null)
				PlayerStatus.cardList = new List<Card>();

			foreach(var friend in friends)
			{
				var buttonObject = NGUITools.AddChild(friendScrollView.gameObject, friendMenuButtonPrefab);
				var menuButton = buttonObject.GetComponentInChildren<FriendMenuButton>();
				menuButton.SetFriend(friend);
			}
			// Setting repositionNow makes the grid lay out the new buttons on its next update.
			friendScrollView.repositionNow = true;

			if(PlayerStatus.IsInTutorial())
			{
				// The tutorial expects at least one friend, because child 0 must exist.
				var first = friendScrollView.transform.GetChild(0).gameObject;
				var hand = NGUITools.AddChild(first, handPrefab);
				var pointer = hand.GetComponent<Puzzle.Pointer>();
				pointer.SetBlink(true);
				pointer.Show();
			}
		}
	}
}
