/*
 * Fills one list row from a Response.Friend and forwards taps to the list controller.
 * SetFriendInfo and SetController must both run before SelectFriendButton is pressed, because that
 * method uses the stored friend and controller.
 */
using UnityEngine;

public class FriendUnitController : MonoBehaviour
{
	#region SerializeField
	// <summary>
	// フレンドのスプライトやレベル名前をセットするクラス
	// ユニットにアタッチ
	// 取得してきた値からフレンドの状態にあったスプライトを表示する
	// </summary>
	[SerializeField]
	private SimpleCardIcon cardIconScript;
	[SerializeField]
	private UILabel levelLavel;
	[SerializeField]
	private UILabel userNameLavel;
	[SerializeField]
	private UISprite followStatus;
	[SerializeField]
	private UILabel lastLoginTime;
	#endregion

	private Card card;
	private FriendWindowController friendWindowController;
	private Response.Friend friend;

	// フレンドリストのパーツの値を設定
	public void SetFriendInfo (Response.Friend friend)
	{
		this.friend = friend;
		cardIconScript.SetFriend (friend);
		levelLavel.text = string.Format ("Lv {0}", friend.level);
		userNameLavel.text = friend.userName;
		lastLoginTime.text = friend.loginSituation;
		// The numeric friendStatus is cast to FollowStatus to choose the row's status sprite.
		FriendController.ChangeSpriteStatus (followStatus, (FollowStatus)friend.friendStatus);
	}

	// コントローラーを設定
	public void SetController (FriendWindowController controller)
	{
		friendWindowController = controller;
	}

	// フレンドボタンを押した時
	public void SelectFriendButton ()
	{
		friendWindowController.SelectFriend (friend);
	}
}
