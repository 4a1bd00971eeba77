/*
 * Paged mission ranking window with world and friend modes. SetMissionInfo must run first to
 * supply the mission and chapter ids, best times and clear flag. Each page change goes through
 * Ranking(page), which requests the page and hides the labels until OnSuccessGetRanking refills
 * the rows and the paging buttons. A failed request closes the window, and closing resets the mode
 * to world.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using System.Linq;
using Response;

public class RankingController : MonoBehaviour
{
	[SerializeField] GameObject rankingUserPrefab;
	[SerializeField] GameObject worldRankScrollView;
	[SerializeField] GameObject friendRankScrollView;
	[SerializeField] GameObject nextButton;
	[SerializeField] GameObject previousButton;
	[SerializeField] BestTimeDisplay bestTimeDisplay;
	[SerializeField] UILabel rankingLabel;
	[SerializeField] UILabel missionName;
	[SerializeField] TweenPosition windowTween;
	[SerializeField] UILabel bestTimeKind;

	long missionId;
	long chapterId;

	long myRank;
	
	long myPageNum;
	int currentPage;
	int maxPageNum;
	
	/// <summary>
	/// Selects the friend endpoint and grid; reset to false by CloseWindow.
	/// </summary>
	bool showFriendRanking;
	
	bool isCleared;
	
	List<RankingUser> rankingUsers;
	
	long bestTime;
	long weekBestTime;
	
	public void SetMissionInfo(long chapterId, Response.Mission mission)
	{
		this.chapterId = chapterId;
		this.missionId = mission.missionId;
		this.bestTime = mission.bestTime;
		this.weekBestTime = mission.weekBestTime;
		missionName.text = mission.master.missionName;
		isCleared = mission.clearFlg;
	}
	
	public void Show()
	{
		GetComponent<PopUpWindow>().Show();
		Ranking(1);
	}
	
	void Ranking(int page)
	{
		// currentPage is set before the request, so NextPage and PreviousPage step from the page
		// last asked for even if it fails.
		currentPage = page;
		
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
		
		var client = NetworkUtil.GetClient();
		
		bestTimeKind.enabled = false;
		rankingLabel.enabled = false;
		
		IParam param;
		string path;
		
		// The friend mode passes the personal best for both times, and world mode passes this
		// week's best with the personal best.
		if (showFriendRanking)
		{
			param = new MissionFriendRankingParam(missionId, chapterId, page);
			path = "mission/ranking/friend";
			bestTimeKind.text = "自己ベストタイム";
			bestTimeDisplay.SetTime(bestTime, bestTime);
		}
		else
		{
			param = new MissionRankingParam(missionId, chapterId, page);
			path = "mission/ranking/world";
			bestTimeKind.text = "今週のベストタイム";
			bestTimeDisplay.SetTime(weekBestTime, bestTime);
		}
		
		var request = client.MakeRequest(path, param, true);
		request.onSuccess = OnSuccessGetRanking;
		request.onFail = OnFailGetRanking;
		StartCoroutine(request.Connect());
	}
	
	void OnSuccessGetRanking(System.Collections.IDictionary response)
	{
		var ranking = (System.Collections.IDictionary)response["ranking"];
		
		myRank = (long)ranking["myRankingNum"];
		maxPageNum = (int)(long)ranking["totalPageNum"];
		
		rankingUsers = new List<RankingUser>();
		foreach (System.Collections.IDictionary json in (System.Collections.IList)ranking["rankingUserList"])
		{
			var userRanking = new RankingUser();
			userRanking.Parse(json);
			rankingUsers.Add(userRanking);
		}
		
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		
		RenderRanking();
		// Previous is hidden on page 1 and next on the last page. For example, with totalPageNum
		// 3, page 3 shows only previous.
		previousButton.SetActive(currentPage != 1);
		nextButton.SetActive(currentPage != maxPageNum);
		
		// The player's rank is shown only when the mission is cleared; otherwise "No Record".
		rankingLabel.text = isCleared ? string.Format("{0}位", myRank) : "No Record";

		rankingLabel.enabled = true;
		bestTimeKind.enabled = true;
	}
	
	void RenderRanking()
	{
		var userGrid = showFriendRanking ? friendRankScrollView : worldRankScrollView;
		// Rows are reused: surplus ones are destroyed from the front and missing ones are added
		// from the prefab until counts match. For example, 5 rows for 3 users destroys 2, and 5
		// rows for 7 users adds 2.
		while (rankingUsers.Count < userGrid.transform.childCount)
		{
			NGUITools.Destroy(userGrid.transform.GetChild(0).gameObject);
		}
		while (rankingUsers.Count > userGrid.transform.childCount)
		{
			NGUITools.AddChild(userGrid, rankingUserPrefab);
		}
		
		int i = 0;
		// Assumes the child count now equals rankingUsers.Count, so index i stays in range.
		foreach (Transform t in userGrid.transform)
		{
			t.GetComponent<RankingUnit>().SetUser(rankingUsers[i], showFriendRanking);
			i++;
		}
		
		userGrid.GetComponent<UIGrid>().Reposition();
		userGrid.GetComponent<UIScrollView>().ResetPosition();
	}

	void OnFailGetRanking()
	{
		nextButton.SetActive(false);
		previousButton.SetActive(false);

		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		CloseWindow();
	}
	
	public void CloseWindow()
	{
		showFriendRanking = false;
		
		windowTween.ResetToBeginning();
		GetComponent<PopUpWindow>().Hide();
	}
	
	public void NextPage()
	{
		Ranking(currentPage + 1);
	}
	
	public void PreviousPage()
	{
		Ranking(currentPage - 1);
	}
	
	public void ShowWorldRanking()
	{
		showFriendRanking = false;
		
		Ranking(1);
	}
	
	public void ShowFriendRanking()
	{
		showFriendRanking = true;
		
		Ranking(1);
	}
}
