/*
 * Popup that sends a campaign serial code to the server. SetId supplies the campaign before
 * SubmitCode runs. SubmitCode trims the typed code, posts it with the id to campaign/result and
 * shows a loading popup, which both result handlers hide. Success also shows a fixed alert
 * message. Show and Hide clear the input each time.
 */
using Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SerialCodeInputController : MonoBehaviour
{

    /// <summary>
    /// Stays 0 until SetId is called.
    /// </summary>
    private int campaignId;

    [SerializeField]
    private UIInput input;

    public void Show()
    {
        input.value = string.Empty;
        GetComponent<PopUpWindow>().Show();
    }

    public void Hide()
    {
        input.value = string.Empty;
        GetComponent<PopUpWindow>().Hide();
    }

    public void SetId(int id)
    {
        campaignId = id;
    }

    public void SubmitCode()
    {
        PopUpLoading.Instance.Show();
        // Trimming drops surrounding spaces, so " AB12 " is sent as "AB12".
        string code = input.value.Trim();

        ApiClient apiClient = NetworkUtil.GetClient();
        DefaultParam param = new DefaultParam();
        param.AddParam(new StringParam<int>("campaignId", campaignId));
        param.AddParam(new StringParam<string>("code", code));
        IRequest request = apiClient.MakeRequest("campaign/result", param, true);
        request.onSuccess = this.OnSuccess;
        request.onFail = this.OnFail;
        StartCoroutine(request.Connect());
    }

    public void OnSuccess(IDictionary response)
    {
        PopUpLoading.Instance.Hide();
        AlertPanel.Instance.SetMessage("プレゼントに送りました");
        AlertPanel.Instance.Show();
    }

    public void OnFail()
    {
        PopUpLoading.Instance.Hide();
    }

    private string MakeMessage(int rewardType)
    {
        string name = string.Empty;
        // Reward types outside these five cases leave the name empty, so only the fixed text is
        // formatted.
        switch ((PresentState)rewardType)
        {
            case PresentState.Card:
                name = "カード";
                break;
            case PresentState.Exp:
                name = "経験値";
                break;
            case PresentState.FriendPoint:
                name = "FP";
                break;
            case PresentState.Money:
                name = "ゴールド";
                break;
            case PresentState.Stone:
                name = "エヴァストーン";
                break;
        }
        return string.Format("{0}をプレゼントに送りました", name);
    }
}
