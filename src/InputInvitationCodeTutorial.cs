/*
 * Invitation-code step of the tutorial. Decision sends the typed code with skip 0; Cancel sends an
 * empty code with skip 1. Both go to "tutorial/invite" with the loading popup shown. An accepted
 * code shows a two-second alert before the scene's TutorialManager ends the step; a skip ends it
 * at once. On failure only the popup is hidden, so the player can try again.
 */
using UnityEngine;
using System.Collections;

using Network;
using System.Collections.Generic;

public class InputInvitationCodeTutorial : MonoBehaviour
{
	[SerializeField]GameObject inputField;
	[SerializeField]UIInput input;
	
	public void Show(){
		inputField.SetActive(true);
	}
	public void Hide(){
		inputField.SetActive(false);
	}
	
	//ボタンのコールバック
	public void DecisionButton(){
		PopUpLoading.Instance.Show();
		string userCode = input.value;
		// The code is sent as typed, without trimming.
		IRequest request = GetRequest(new InvitationParam(userCode,0L));
		request.onSuccess = OnInviteSuccess;
		request.onFail=OnInviteFail;
		// The request runs as a coroutine of this component, so deactivating its object stops it.
		StartCoroutine(request.Connect());
		
	}
	public void InputCancelButton(){
		PopUpLoading.Instance.Show();
		IRequest request = GetRequest(new InvitationParam(string.Empty, 1L));
		request.onSuccess = OnInviteCancel;
		request.onFail = OnInviteFail;
		StartCoroutine(request.Connect());
	}
	
	//リクエスト
	IRequest GetRequest(IParam param){
		ApiClient client = NetworkUtil.GetClient();
		return client.MakeRequest("tutorial/invite",param);
	}
	
	//招待スキップの場合
	public void OnInviteCancel(IDictionary response)
	{
		PopUpLoading.Instance.Hide();
		(FindObjectOfType (typeof(TutorialManager)) as TutorialManager).EndInviteTutorial ();
	}
	//招待入力成功の場合
	public void OnInviteSuccess(IDictionary response)
	{
		PopUpLoading.Instance.Hide();
		StartCoroutine(ShowInviteSuccessAlert());
	}
	//成立
	IEnumerator ShowInviteSuccessAlert()
	{
		AlertPanel.Instance.Show("招待が成立しました。");
		
		// The tracking event is sent only when a code is accepted, not on skip.
		PartyTrackEventHandler.SendInviteSuccessEvent();
		
		// The pause leaves the alert readable before the step ends.
		yield return new WaitForSeconds(2.0f);
		(FindObjectOfType (typeof(TutorialManager)) as TutorialManager).EndInviteTutorial ();
	}
	//招待通信失敗の場合
	public void OnInviteFail()
	{
		PopUpLoading.Instance.Hide();
	}
	
}
