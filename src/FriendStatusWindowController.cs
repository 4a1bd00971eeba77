/*
 * Shows one user's profile in a popup and lets the player follow them, unfollow them, or remove
 * them as a follower. SetFriendStatus fills the labels from a Response.Friend and stores its
 * status in currentStatus. The follow button reads currentStatus to choose the follow or release
 * request. Each request's success handler maps currentStatus to the next status, shows a timed
 * before/after alert, and calls UpdateStatus to redraw the controls. The loading popup is shown
 * before the follow and unfollow requests and hidden in both of their handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendStatusWindowController : MonoBehaviour
{
	const string FOLLOW_MESSAGE = "フォローしました";
	const string UNFOLLOW_MESSAGE = "フォローを解除しました";
	const string UNFOLLOWER_MESSAGE = "フォロワーを解除しました";
	/// <summary>
	/// Seconds passed to both timed popup calls in ShowChangeFollowStatusWindow, so the alert and
	/// the status window use the same span.
	/// </summary>
	const float ALERT_TIME = 1.5f;

	#region SerializeField

	//フレンドステータスが入ってるウィンドウにアタッチ
		
	[SerializeField]
	private SimpleCardIcon cardIconScript;
	
	[SerializeField]
	private UISprite friendStatusSprite;//hasFriend hasFollow hasFollower
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel commentLabel;
	[SerializeField]
	private UILabel followLabel;
	[SerializeField]
	private UIButton followButton;
	[SerializeField]
	private UILabel followerLabel;
	[SerializeField]
	private UIButton followerButton;

	[SerializeField]
	private PopUpWindow friendStatusWindow;
	[SerializeField]
	private PopUpWindow followStatusChangeAlert;
	[SerializeField]
	private UILabel followStatusChangeMessage;
	[SerializeField]
	private UISprite beforeFollowStatusSprite;
	[SerializeField]
	private UISprite afterFollowStatusSprite;
	#endregion

	/// <summary>
	/// Both start true in Awake. SetFriendStatus uses them only for a first draw, which the status
	/// switch then overwrites.
	/// </summary>
	private bool follow;
	private bool follower;
	/// <summary>
	/// The last known relation to the shown user. Every success handler reads it to pick the next
	/// status and the alert's before sprite, so SetFriendStatus must set it before any button is
	/// pressed.
	/// </summary>
	private FollowStatus currentStatus;

	private Response.Friend friend;
	private Network.ApiClient client;

	// Use this for initialization
	void Awake ()
	{
		// The one client used for the follow, unfollow and follower-release requests.
		client = Network.NetworkUtil.GetClient ();
		// The alert starts hidden; only ShowChangeFollowStatusWindow brings it up, after a status
		// change succeeds.
		followStatusChangeAlert.gameObject.SetActive(false);

		follow = true;
		follower = true;
	}
	
	// このウインドウ表示用の値をセット
	public void SetFriendStatus (Response.Friend friend)
	{
		this.friend = friend;
		cardIconScript.SetFriend (friend);
		levelLabel.text = string.Format ("Lv {0}", friend.level);
		nameLabel.text = friend.userName;
		commentLabel.text = friend.comment;

		// follow and follower are true here, so both controls are first drawn ON. For Guest,
		// Friend, Follow and Follower the call below redraws them, and any other value leaves them
		// ON.
		SetFollowStatus(follow);
		SetFollowerStatus(follower);

		// The server sends the status as a number. It is cast to FollowStatus and kept for
		// FollowButton and the success handlers.
		currentStatus = (FollowStatus)friend.friendStatus;
		FriendController.ChangeSpriteStatus(friendStatusSprite, currentStatus);

		SetFriendStatus(currentStatus);
	}

	/// <summary>
	/// Maps a status to the pair of controls: Friend turns both ON, Guest both OFF, Follow only the
	/// follow control, and Follower only the follower control.
	/// </summary>
	private void SetFriendStatus(FollowStatus status)
	{
		switch (status) {
		case FollowStatus.Guest:
			SetFollowStatus(false);
			SetFollowerStatus(false);
			break;
		case FollowStatus.Friend:
			SetFollowStatus(true);
			SetFollowerStatus(true);
			break;
		case FollowStatus.Follow:
			SetFollowStatus(true);
			SetFollowerStatus(false);
			break;
		case FollowStatus.Follower:
			SetFollowStatus(false);
			SetFollowerStatus(true);
			break;
		default:
			break;
		}
	}

	// 戻るボタン
	public void CancelButton ()
	{
		// Reloads the current list page before the popup closes, so the row sprites show any
		// change made here.
		FindObjectOfType<FriendWindowController> ().RefreshList ();
		friendStatusWindow.Hide ();
	}

	/// <summary>
	/// ON swaps the button to the cancel sprites and OFF to the new-follow sprites, so the same
	/// button reads as either unfollow or follow.
	/// </summary>
	public void SetFollowStatus (bool isFollow)
	{
		if (isFollow) {
			followLabel.text = "ON";
			followButton.normalSprite = "friend_btn_friendCancell_off";
			followButton.pressedSprite = "friend_btn_friendCancell_tap";
		} else {
			followLabel.text = "OFF";
			followButton.normalSprite = "friend_btn_NewFollow_off";
			followButton.pressedSprite = "friend_btn_NewFollow_tap";
		}
	}

	public void SetFollowerStatus (bool isFollower)
	{
		// The follower-release button is shown only while the user follows the player, and is
		// hidden otherwise so it can't be pressed.
		if (isFollower) {
			followerLabel.text = "ON";
			followerButton.gameObject.SetActive (true);
		} else {
			followerLabel.text = "OFF";
			followerButton.gameObject.SetActive (false);
		}
	}


	public void FollowButton ()
	{
		// Guest and Follower have no follow from the player, so they send a follow. Follow, Friend
		// and any other value send a release.
		if (currentStatus == FollowStatus.Guest || currentStatus == FollowStatus.Follower) {
			Follow();
		} else {
			UnFollow();
		}
	}

	private void Follow ()
	{
		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
		// onSuccess and onFail are set before Connect starts, and both of them hide the loading
		// popup shown above.
		Network.IRequest request = client.MakeRequest ("friend/follow/entry", new Network.FollowParam (friend.userId), true);
		request.onSuccess = OnFollow;
		request.onFail = OnFailFollow;
		StartCoroutine (request.Connect ());
	}

	void OnFollow (IDictionary response)
	{
		IDictionary responseFriendFollowEntry = (IDictionary) response["friendFollowEntry"];
		PlayerStatus.UpdateByJson((IDictionary)responseFriendFollowEntry["userStatus"]);
		// Guest becomes Follow and Follower becomes Friend. Any other status logs an error and
		// leaves nextStatus at the enum's zero value, which is still shown and stored.
		FollowStatus nextStatus = 0;
		if (currentStatus == FollowStatus.Guest) {
			nextStatus = FollowStatus.Follow;
		} else if (currentStatus == FollowStatus.Follower) {
			nextStatus = FollowStatus.Friend;
		} else {
			Debug.LogError("予想しない値が送られてきました");
		}
		ShowChangeFollowStatusWindow(currentStatus, nextStatus, FOLLOW_MESSAGE);

		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
		UpdateStatus (nextStatus);
	}

	void OnFailFollow ()
	{
		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
	}

	private void UnFollow ()
	{
		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
		Network.IRequest request = client.MakeRequest ("friend/follow/release", new Network.FollowParam (friend.userId), true);
		request.onSuccess = OnUnFollow;
		request.onFail = OnFailUnFollow;
		StartCoroutine (request.Connect ());
	}

	private void OnUnFollow (IDictionary response)
	{
		IDictionary responseFriendFollowRelease = (IDictionary)response ["friendFollowRelease"];
		PlayerStatus.UpdateByJson ((IDictionary)responseFriendFollowRelease["userStatus"]);
		// The reverse of OnFollow: Follow drops to Guest and Friend drops to Follower, and other
		// values keep the zero value after the error log.
		FollowStatus nextStatus = 0;
		if (currentStatus == FollowStatus.Follow) {
			nextStatus = FollowStatus.Guest;
		} else if (currentStatus == FollowStatus.Friend) {
			nextStatus = FollowStatus.Follower;
		} else {
			Debug.LogError ("予想しない値が送られてきました");
		}
		ShowChangeFollowStatusWindow (currentStatus, nextStatus, UNFOLLOW_MESSAGE);
		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
		UpdateStatus (nextStatus);
	}

	private void OnFailUnFollow ()
	{
		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
	}

	// フォロワー解除ボタン
	public void BlockFollowerButton ()
	{
		StartCoroutine (FollowerRelease ());
	}

	IEnumerator FollowerRelease ()
	{
		// Removes the other user's follow of the player, sending FollowerParam rather than
		// FollowParam.
		Network.IRequest request = client.MakeRequest ("friend/follower/release", new Network.FollowerParam (friend.userId), true);
		request.onSuccess = OnFollowerRelease;
		request.onFail = OnFailFollowerRelease;
		yield return StartCoroutine (request.Connect ());
	}

	private void OnFollowerRelease (IDictionary response)
	{
		IDictionary responseFriendFollowerRelease = (IDictionary)response ["friendFollowerRelease"];
		PlayerStatus.UpdateByJson ((IDictionary)responseFriendFollowerRelease["userStatus"]);
		FollowStatus nextStatus = 0;
		// Removing their follow turns Follower into Guest and Friend into Follow. Other statuses
		// log an error and keep the zero value.
		if (currentStatus == FollowStatus.Follower) {
			nextStatus = FollowStatus.Guest;
		} else if (currentStatus == FollowStatus.Friend) {
			nextStatus = FollowStatus.Follow;
		} else {
			Debug.LogError ("予想しない値が送られてきました");
		}
		ShowChangeFollowStatusWindow (currentStatus, nextStatus, UNFOLLOWER_MESSAGE);
		UpdateStatus (nextStatus);
	}

	/// <summary>
	/// The order matters: the UI is redrawn from status first, and currentStatus is assigned last.
	/// </summary>
	private void UpdateStatus(FollowStatus status)
	{
		SetFriendStatus(status);
		FriendController.ChangeSpriteStatus(friendStatusSprite, status);
		// The success handlers read currentStatus before calling here. It still holds the old
		// value when they pick nextStatus and the alert's before sprite.
		currentStatus = status;
	}

	private void OnFailFollowerRelease ()
	{
		global::SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
	}

	/// <summary>
	/// Example: unfollowing a Friend shows the unfollow message with a Friend sprite as before and
	/// a Follower sprite as after, for ALERT_TIME seconds.
	/// </summary>
	private void ShowChangeFollowStatusWindow (FollowStatus before, FollowStatus after, string msg)
	{
		followStatusChangeMessage.text = msg;
		FriendController.ChangeSpriteStatus (beforeFollowStatusSprite, before);
		FriendController.ChangeSpriteStatus (afterFollowStatusSprite, after);
		followStatusChangeAlert.ShowAndAutoHide (ALERT_TIME);
		friendStatusWindow.HideAndAutoShowBG (ALERT_TIME);
	}
}
