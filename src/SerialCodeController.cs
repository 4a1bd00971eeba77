/*
 * Campaign list for serial-code entry. Show() requests the campaign list, and the response resizes
 * the grid to one button per campaign before filling each. A button calls back into
 * ShowInputWindow with its id, which opens the input window for that campaign.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using Network;

public class SerialCodeController : SubMenuController {

	[SerializeField] SerialCodeInputController inputController;
	[SerializeField] GameObject campaignButtonPrefab;
	[SerializeField] GameObject scrollView;
	
	public override void Show()
	{
		// The page is this object itself, not a separate serialized page.
		page = gameObject;
		ActivePage();
		InitSerialCodeMenu();
	}
	
	public override void Hide()
	{
		InactivePage();
	}

	public override void MoveToSerialCode ()
	{
	}
	
	
	
	void InitSerialCodeMenu()
	{
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
		var client = NetworkUtil.GetClient();
		var request = client.MakeRequest("campaign/list", true);
		request.onSuccess = OnGetCampaignList;
		request.onFail = OnFailGetCampaignList;
		StartCoroutine(request.Connect());
	}

	void OnGetCampaignList(System.Collections.IDictionary response)
	{
		// Flags the grid to lay out again after the buttons are resized and filled below.
		scrollView.GetComponent<UIGrid>().repositionNow = true;
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		var campaignList = (System.Collections.IList)response["campaignList"];
		// Must run before the loop, so that GetChild(i) exists for every campaign.
		AdjustButtonNum(campaignList.Count);
		int i = 0;
		foreach (System.Collections.IDictionary json in campaignList)
		{
			var button = scrollView.transform.GetChild(i).GetComponent<CampaignButton>();
			button.SetController(this);
			button.SetId((int)(long)json["campaignId"]);
			button.SetTitle((string)json["title"]);
			button.SetDueDate((string)json["endSituation"]);
			i++;
		}
		scrollView.GetComponent<UIScrollView>().ResetPosition();
	}

	void OnFailGetCampaignList()
	{
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
	}
	
	public void ShowInputWindow(int campaignId)
	{
		inputController.SetId(campaignId);
		inputController.Show();
	}
	
	/// <summary>
	/// Adds or removes buttons until the child count equals buttonNum, removing from the front. For
	/// example, 2 buttons for 4 campaigns adds 2.
	/// </summary>
	void AdjustButtonNum(int buttonNum)
	{
		while (buttonNum > scrollView.transform.childCount)
		{
			CreateButton();
		}
		while (buttonNum < scrollView.transform.childCount)
		{
			RemoveButton();
		}
	}
	
	void CreateButton()
	{
		NGUITools.AddChild(scrollView, campaignButtonPrefab);
	}
	
	void RemoveButton()
	{
		NGUITools.Destroy(scrollView.transform.GetChild(0).gameObject);
	}
}
