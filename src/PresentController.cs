/*
 * Present box page. Show() requests the present list, and OnPresentList builds one unit per
 * present under the grid. Claiming goes through PresentResult with either a single id (GetPresent)
 * or every id currently on the grid (GetAllPresent). OnGetPresent then updates player status and
 * cards, removes the claimed units, and adjusts the shown count. The getAllItem flag and the
 * puController field carry which kind of claim is pending from the request to its response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PresentController : SubMenuController {

	[SerializeField] GameObject presentUnitPrefab;
	[SerializeField] GameObject presentPage;
	[SerializeField] GameObject presentGrid;
	[SerializeField] GameObject presentScrollView;
	[SerializeField] GameObject presentBGTop;
	[SerializeField] GameObject presentBGCenter;
	[SerializeField] UILabel presentNumLabel;
	[SerializeField] GameObject noPresentLabel;
	UIRootScale uiRootScale;
	List<Response.Present> presentList;
	Network.ApiClient client;
	/// <summary>
	/// True while a claim-all request is pending; OnGetPresent uses it to choose between bulk
	/// removal and the single-unit effect.
	/// </summary>
	bool getAllItem;
	/// <summary>
	/// Running count shown in the label, decremented on each claim rather than recounted from the
	/// grid.
	/// </summary>
	int presentNum;
	/// <summary>
	/// Unit whose single claim is pending; cleared once its response is handled.
	/// </summary>
	PresentUnitController puController;

	void Awake()
	{
		// Requires an NGUIRoot object carrying UIRootScale, because InitBackground reads its
		// height next.
		uiRootScale = GameObject.Find("NGUIRoot").GetComponent<UIRootScale>();
		InitBackground();
		getAllItem = false;
		client = Network.NetworkUtil.GetClient();
	}

	public override void Show()
	{
		page = presentPage;
		ActivePage();
		StartCoroutine(InitPresentList());
	}

	public override void Hide()
	{
		presentScrollView.GetComponent<UIScrollView> ().ResetPosition ();
		RemovePresentList();
		InactivePage();
	}

	public override void MoveToPresent ()
	{
	}

	void InitBackground()
	{
		// Stretches the layout from a 960-pixel base height. For example, a height of 1136 gives
		// diff 176 and half 88: the top art moves up 176, the center sprite grows by 176 and moves
		// up 88, and the scroll panel grows by 176 while it and the grid shift up 88.
		int diff = uiRootScale.Height - 960;
		int half = diff / 2;
		presentBGTop.transform.localPosition += Vector3.up * diff;
		presentBGCenter.GetComponent<UISprite>().height += diff;
		presentBGCenter.transform.localPosition += Vector3.up * half;
		UIPanel scrollPanel = presentScrollView.GetComponent<UIPanel>();
		scrollPanel.SetRect(0f, 0f, 640f, scrollPanel.height + diff);
		presentScrollView.transform.Translate(0, half, 0f);
		presentGrid.transform.position += Vector3.up * half;
		
	}

	IEnumerator InitPresentList()
	{

		var request = client.MakeRequest("present/list", true);
		request.onSuccess = OnPresentList;
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
		yield return StartCoroutine(request.Connect());

	}
	void OnPresentList (System.Collections.IDictionary response)
	{
		var presentMain = (System.Collections.IDictionary)response["presentMain"];
		presentList = new List<Response.Present>();
		foreach (System.Collections.IDictionary json in (System.Collections.IList)presentMain["userPresentList"])
		{
			
			var present = new Response.Present();
			present.Parse(json);
			presentList.Add(present);
			
		}
		
		foreach (var p in presentList)
		{
			// One unit per parsed present, each given this controller so its claim button can call
			// back into GetPresent.
			GameObject go = NGUITools.AddChild(presentGrid, presentUnitPrefab);
			go.GetComponent<PresentUnitController>().InitPresentUnit(p, this);
			
		}

		noPresentLabel.SetActive (presentList.Count == 0);

		presentNum = presentList.Count;
		UpdatePresentNum (presentNum);

		presentGrid.GetComponent<UIGrid>().Reposition();
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
	}

	void UpdatePresentNum (int count)
	{
		presentNumLabel.text = string.Format ("プレゼント{0}個", count);
	}

	public void RemovePresentList()
	{
		foreach (Transform t in presentGrid.transform)
		{
			GameObject.Destroy(t.gameObject);
		}
	}

	public void GetPresent(PresentUnitController puController)
	{
		this.puController = puController;
		this.getAllItem = false;
		var presentIds = new List<long>();
		presentIds.Add(puController.id);
		StartCoroutine(PresentResult(presentIds));
	}
	
	IEnumerator PresentResult(List<long> presentIds)
	{
		
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
		var param = new Network.DefaultParam();
		param.AddParam(new Network.ListParam<long>("userPresentId", presentIds));
		var request = client.MakeRequest("present/result", param, true);
		request.onSuccess = OnGetPresent;
		request.onFail = OnFailToGetResult;
		yield return StartCoroutine(request.Connect());
	}

	void OnGetPresent (System.Collections.IDictionary response)
	{
		var presentResult = (System.Collections.IDictionary)response ["presentResult"];
		var resultMessage = presentResult ["resultMessage"].ToString();
		var getPresentList = (System.Collections.IList)presentResult ["getUserPresentList"];
		PlayerStatus.UpdateByJson ((System.Collections.IDictionary)presentResult ["userStatus"]);
		SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();
		// Ids the server reports as claimed; in claim-all mode they decide which grid units are
		// removed.
		List<long> pIdList = getPresentList.Cast<System.Collections.IDictionary>()
										 .Select(json => (long)json["userPresentId"])
										 .ToList();
		// An empty result means nothing was granted: the server message is shown and the pending
		// single unit is dropped without playing its effect.
		if (getPresentList.Count == 0)
		{
			SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage (resultMessage);
			SingletonMonoBehaviour<AlertPanel>.Instance.Show();
			puController = null;
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
			return;
		}

		var gotCardList = (System.Collections.IList)presentResult ["userCardList"];
		// Any cards granted are parsed and added to the player's card list.
		if (gotCardList != null)
		{
			gotCardList = gotCardList.Cast<System.Collections.IDictionary>()
									 .Select(json => {
				var card = new Card();
				card.Parse(json);
				return card;
			})
									 .ToList();
			foreach (Card card in gotCardList)
			{
				PlayerStatus.cardList.Add(card);
			}
		}

		// Claim-all path: units whose ids came back are destroyed and dropped from presentList.
		// The count falls by the number returned, e.g. 5 shown and 3 claimed leaves 4 - 2...
		// leaves 2, and the grid is repositioned 1.5 s later.
		if (getPresentList.Count >= 1 && this.getAllItem)
		{
			SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage (resultMessage);
			SingletonMonoBehaviour<AlertPanel>.Instance.Show();
			
			foreach (Transform t in presentGrid.transform)
			{
				int pId = (int)t.GetComponent<PresentUnitController>().id;
				if (pIdList.Contains (pId))
				{
					GameObject.Destroy(t.gameObject);
					presentList.RemoveAll (p => p.userPresentId == pId);
				}
			}

			this.getAllItem = false;
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
			Invoke("RepositionItems", 1.5f);
			presentNum -= getPresentList.Count;
			UpdatePresentNum (presentNum);
			noPresentLabel.SetActive (presentNum == 0);
			return;
		}

		// Single-claim path: plays the unit's fade-out, destroys it after 0.9 s, and repositions
		// the grid at 1 s, after the unit is gone.
		puController.GetEffect();
		GameObject.Destroy(puController.gameObject, 0.9f);
		this.Invoke("RepositionItems", 1f);
		this.puController = null;
		presentNum--;
		UpdatePresentNum (presentNum);
		noPresentLabel.SetActive (presentNum == 0);
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
	}

	void OnFailToGetResult ()
	{
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
	}

	void RepositionItems()
	{
		presentGrid.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Gathers ids from the units currently on the grid rather than from presentList. With no
	/// units, an alert is shown and no request is sent.
	/// </summary>
	public void GetAllPresent()
	{
		this.getAllItem = true;
		var presentIds = new List<long>();
		foreach (Transform t in presentGrid.transform)
		{
			presentIds.Add(t.GetComponent<PresentUnitController>().id);
		}

		if (presentIds.Count == 0)
		{
			SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage ("受け取れるプレゼントは有りません");
			SingletonMonoBehaviour<AlertPanel>.Instance.Show();
			return;
		}
		
		StartCoroutine(PresentResult(presentIds));
	}
}
