/*
 * Drives a paged user list that shows friends, follows, followers or search results. Each InitFor
 * method sets friendStatus, the empty-list text and the list mode, then requests page 1. The
 * response handler parses the users, adds or removes row children to match their number, fills
 * each row, and updates the page numbers, paging buttons and count label. isSearch decides whether
 * paging and RefreshList call the search endpoint or the list endpoint. Tapping a row opens the
 * status popup, whose back button calls RefreshList to reload the same page.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// フレンド・フォロー・フォロワー画面を管理するクラス
/// フレンドコントローラのウィンドウ　にアタッチ
/// どのタイプのウィンドウかによって、表示するリストも変更する
/// どのウィンドウも共通で、ページング用のボタンはある
/// </summary>
public class FriendWindowController : MonoBehaviour
{
	#region SerializeField
	//y = 960px n = 1136p

	[SerializeField]
	private UILabel pageIndexLabel;

	[SerializeField]
	private GameObject friendBGTop;
	[SerializeField]
	private GameObject friendBGCenter;
	[SerializeField]
	private GameObject friendScrollView;
	[SerializeField]
	private GameObject friendStatusWindow;
	[SerializeField]
	private GameObject friendContainer;
	[SerializeField]
	private GameObject FriendUnitPrefab;
	[SerializeField]
	private UISprite previousPageButton;
	[SerializeField]
	private UISprite nextPageButton;
	[SerializeField]
	private UISprite scrollSprite;
	[SerializeField]
	private UILabel noFriendLabel;
	#endregion

	private FriendController friendController;
	private UIRootScale uiRootScale;
	private int maxPage;

	/// <summary>
	/// Page numbers from the last response; paging and CheckDisplayButton treat page 1 as the first
	/// page.
	/// </summary>
	private int nowPage;

	//ページのタイトルで使われる
	private string titleLabelName;

	//SerarchParamから変換して格納する
	private int friendKind;

	//リストが検索結果によるもかどうか
	private bool isSearch;

	//検索リストを表示するときに使われる
	private int friendStatus;

	private List<Response.Friend> userList;

	//フレンド検索時に格納
	private Network.FriendSearchParam friendSearchParam;

	//フレンド一覧時に格納
	private Network.FriendListParam friendListParam;

	// Use this for initialization
	void Awake ()
	{
		// Awake needs an object named NGUIRoot with a UIRootScale, because its height drives
		// InitFriendBackground.
		uiRootScale = GameObject.Find ("NGUIRoot").GetComponent<UIRootScale> ();
		friendController = FindObjectOfType<FriendController> ();
		InitFriendBackground ();
		friendStatusWindow.SetActive (false);
	}

	/// <summary>
	/// The layout assumes a 960px-tall base screen. extraHeight is the height above it. For example,
	/// a 1136px root gives extraHeight 176: the top moves up 176, the centre and the list move up 88,
	/// and the list and its backdrop grow by 176.
	/// </summary>
	void InitFriendBackground ()
	{
		int height = uiRootScale.Height;
		// extraHeight is negative on roots shorter than 960, which moves the pieces down and
		// shrinks them. The halving uses integer division, so 177 gives 88.
		int extraHeight = height - 960;
		//背景を位置調整
		friendBGTop.transform.localPosition += Vector3.up * extraHeight;//port
		friendBGCenter.transform.localPosition += Vector3.up * (extraHeight / 2);//port

		//背景を延ばす
		friendBGCenter.GetComponent<UISprite> ().height += extraHeight;//port
		//一覧の長さを調整
		UIPanel panel = friendScrollView.GetComponent<UIPanel> ();
		// The panel keeps a fixed width of 640 while its height grows by extraHeight.
		panel.SetRect (0, 0, 640, panel.height + extraHeight);
		friendScrollView.transform.Translate (0, extraHeight / 2, 0);
		scrollSprite.height += extraHeight;
		scrollSprite.transform.localPosition += Vector3.up * (extraHeight / 2);
	}

	public void DestroyPage (int index)
	{
		// Children are copied to a list first because DestroyImmediate removes them from the
		// hierarchy during the loop. Every child needs a ValueHolder, or the lookup throws.
		foreach (Transform t in friendScrollView.transform.Cast<Transform> ().ToList ()) {
			if (t.GetComponent<ValueHolder> ().intValue == index) {
				NGUITools.DestroyImmediate (t.gameObject);
			}
		}
	}

	public void InitForFriend ()
	{
		titleLabelName = "フレンド";
		// The values 1, 2 and 3 select friends, follows and followers, both in the list request
		// and in OnFriendList's count text; search uses 0.
		friendStatus = 1;
		noFriendLabel.text = "フレンドはいません";
		FriendList (1);

	}

	public void InitForFollow ()
	{
		titleLabelName = "フォロー";
		friendStatus = 2;
		noFriendLabel.text = "フォローのユーザーがいません";
		FriendList (1);
	}

	public void InitForFollower ()
	{
		titleLabelName = "フォロワー";
		friendStatus = 3;
		noFriendLabel.text = "フォロワーがいません";
		FriendList (1);
	}

	
	public void InitForFindFriend (Network.FriendSearchParam searchParam)
	{
		friendStatus = 0;
		isSearch = true;
		friendSearchParam = searchParam;
		// This fixed text stays only until OnSearchFriendList replaces it with the page count.
		pageIndexLabel.text = string.Format ("あと {0}人フォロー可能", 10);
		SearchFriendList (1);
		noFriendLabel.text = "ヒットしませんでした";
	}

	private void FriendList (int page = 1)
	{
		// Clearing isSearch here puts paging and RefreshList back on the list endpoint after a
		// search.
		isSearch = false;
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
		Network.ApiClient client = Network.NetworkUtil.GetClient ();
		Network.IRequest request = client.MakeRequest ("friend/list", new Network.FriendListParam (friendStatus, page), true);
		request.onSuccess = OnFriendList;
		StartCoroutine (request.Connect ());

	}

	void OnFriendList (IDictionary response)
	{
		IDictionary responseFriendList = (IDictionary)response ["friendList"];
		ParseFriendList ((IList)responseFriendList ["friendUserList"]);

		// JSON numbers arrive boxed as long, so they are unboxed as long before being narrowed to
		// int.
		nowPage = (int)(long)responseFriendList ["nowPage"];
		maxPage = (int)(long)responseFriendList ["maxPage"];
		CheckDisplayButton ();
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
		long friendNum = (long)responseFriendList ["friendNum"];
		long trueFriendNum = (long)responseFriendList ["trueFriendNum"];
		long maxFriendNum = (long)responseFriendList ["maxFriendNum"];

		string friendNumMessage = string.Empty;
		// The empty text is shown through alpha, based on the server's total count rather than on
		// this page's rows.
		noFriendLabel.alpha = friendNum == 0 ? 1 : 0;
		switch (friendStatus) {
		case 1:
			friendNumMessage = "フレンド数　{0}人";
			break;
		case 2:
			friendNumMessage = "フォロー数 {0}/{1}人(フレンド{2}名)";
			break;
		case 3:
			friendNumMessage = "フォロワー数 {0}人";
			break;
		default:
			break;
		}
		// string.Format ignores unused arguments, so one call serves all three patterns. For
		// example, a follow list with friendNum 12, maxFriendNum 50 and trueFriendNum 3 shows
		// 12/50 with 3 friends.
		pageIndexLabel.text = string.Format (friendNumMessage, friendNum, maxFriendNum, trueFriendNum); 
	}

	private void SearchFriendList (int page)
	{
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
		Network.ApiClient client = Network.NetworkUtil.GetClient ();
		// The stored search parameters are reused with only the page changed, so paging repeats
		// the same query.
		friendSearchParam.SetPage (page);
		Network.IRequest request = client.MakeRequest ("friend/search", friendSearchParam, true);
		request.onSuccess = OnSearchFriendList;
		StartCoroutine (request.Connect ());
	}

	private void OnSearchFriendList (IDictionary response)
	{
		IDictionary responseFriendSearch = (IDictionary)response ["friendList"];
		nowPage = (int)(long)responseFriendSearch ["nowPage"];
		maxPage = (int)(long)responseFriendSearch ["maxPage"];
		pageIndexLabel.text = string.Format ("{0}/{1}ページ表示", nowPage, maxPage);
		CheckDisplayButton ();
		IList list = (IList)responseFriendSearch ["searchList"];
		// Here emptiness is judged from this page's list count.
		noFriendLabel.alpha = list.Count == 0 ? 1 : 0;
		ParseFriendList (list);
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
	}

	private void ParseFriendList (IList friends)
	{
		//パースして都合の良いデータを返す
		var parsedFriends = friends.Cast<IDictionary> ().Select (json => {
			Response.Friend parsed = new Response.Friend ();
			parsed.Parse (json);
			return parsed;
		});
		//表示している値を足りない場合は表示数を足す
		AdjustFriendUnitNum (parsedFriends.Count ());
		//リスト数で繰り返して
		var indexedFriends = parsedFriends.Select ((friend, i) => new {friend, i});
		foreach (var entry in indexedFriends) {
			// Row i gets user i, which relies on AdjustFriendUnitNum leaving exactly one child per
			// user, in order.
			FriendUnitController unit = friendScrollView.transform.GetChild (entry.i).GetComponent<FriendUnitController> ();
			unit.SetFriendInfo (entry.friend);
			unit.SetController (this);
		}
	}

	private void AdjustFriendUnitNum (int count)
	{
		// Example: 3 users and 5 rows removes the first two rows; 5 users and 3 rows adds two rows
		// from the prefab. The second loop ends only if each Destroy lowers childCount at once.
		while (count > friendScrollView.transform.childCount) {
			NGUITools.AddChild (friendScrollView, FriendUnitPrefab);
		}
		while (count < friendScrollView.transform.childCount) {
			NGUITools.Destroy (friendScrollView.transform.GetChild (0).gameObject);
		}
		// The grid layout and scroll position are reset after the row count changes, so each new
		// page starts from the reset position.
		friendScrollView.GetComponent<UIGrid> ().Reposition ();
		friendScrollView.GetComponent<UIScrollView> ().ResetPosition ();
	}

	public void NextPage ()
	{
		// Example: on page 2 of 3, Next loads page 3; on page 3, nothing is sent.
		int nextPage = nowPage + 1;
		if (nextPage <= maxPage) {
			if (isSearch) {
				SearchFriendList (nextPage);
			} else {
				FriendList (nextPage);
			}
		}
	}

	public void PreviousPage ()
	{
		// Page 1 has no previous page, so nothing is sent from there.
		int previousPage = nowPage - 1;
		if (previousPage > 0) {
			if (isSearch) {
				SearchFriendList (previousPage);
			} else {
				FriendList (previousPage);
			}
		}
	}

	public void RefreshList ()
	{
		if (isSearch) {
			SearchFriendList (nowPage);
		} else {
			FriendList (nowPage);
		}
	}

	private void CheckDisplayButton ()
	{
		// Both checks compare by equality only: Next hides on the last page and Previous hides on
		// page 1.
		nextPageButton.gameObject.SetActive (nowPage != maxPage);
		previousPageButton.gameObject.SetActive (nowPage != 1);
	}

	public void BackButton ()
	{
		friendController.CloseWindow ();
	}

	public void SelectFriend (Response.Friend friend)
	{
		// The popup is shown first, then its child controller is filled with the tapped user.
		friendStatusWindow.GetComponent<PopUpWindow> ().Show ();
		friendStatusWindow.GetComponentInChildren<FriendStatusWindowController> ().SetFriendStatus (friend);
	}
}
