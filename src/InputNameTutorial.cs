/*
 * Name-entry step. Show fills the field with a random name. OkButton rejects names over
 * MAX_NAME_LENGTH after trimming, otherwise sends the trimmed name to "tutorial/name". On success
 * TutorialManager moves on to the card step; on failure the popup closes for another attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Network;

public class InputNameTutorial : MonoBehaviour
{
	const int MAX_NAME_LENGTH = 12;
	[SerializeField]GameObject inputField;
	[SerializeField]UIInput input;
	[SerializeField]UIButton button;
	
	public void Show(){
		inputField.SetActive(true);
		input.value = RandomNameCreater.GetName();
		// The random name is never empty, so the button starts enabled.
		CheckNameLength();
	}
	public void Hide(){
		inputField.SetActive(false);
	}
	public void OkButton(){
		
		// Example: "  Alexander Smith " trims to 16 characters, so the player gets a 1.5-second
		// alert and no request is sent.
		if(input.value.Trim().Length > MAX_NAME_LENGTH){
			AlertPanel.Instance.Show(string.Format("名前は{0}文字以内で入力してください", MAX_NAME_LENGTH), 1.5f);
			return;
		}
		
		PopUpLoading.Instance.Show();
		
		ApiClient client = NetworkUtil.GetClient();
		DefaultParam param = new DefaultParam();
		param.AddParam(new StringParam<string>("userName",input.value.Trim()));
		
		IRequest request = client.MakeRequest("tutorial/name",param);
		request.onSuccess = OnNameRegisterSuccess;
		request.onFail = OnNameRegisterFail;
		StartCoroutine(request.Connect());
	}
	
	public void OnNameRegisterSuccess(IDictionary response)
	{
		PopUpLoading.Instance.Hide();
		(FindObjectOfType (typeof(TutorialManager)) as TutorialManager).EndNameTutorial ();
	}
	//名前通信失敗の場合
	public void OnNameRegisterFail()
	{
		PopUpLoading.Instance.Hide();
	}
	
	//名前の長さから決定ボタンを押せるかを確認
	public void CheckNameLength ()
	{
		string regName = input.value.Trim();
		// Only emptiness is checked here; the maximum length is enforced in OkButton. Input of
		// only spaces disables the button.
		if (regName.Length == 0)
		{
			button.isEnabled = false;
		}
		else
		{
			button.isEnabled = true;
		}
	}
}
