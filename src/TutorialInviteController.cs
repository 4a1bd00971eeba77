/*
 * Invite code screen. SendIdButton reads the typed code and prepares a TutorialInviteInfo and an
 * API client, while both response handlers only hide the loading popup.
 */
using Master;
using Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialInviteController : MonoBehaviour {

    [SerializeField]
    private UIInput input;

    public void SendIdButton()
    {
        string code = input.value;
        TutorialInviteInfo info = new TutorialInviteInfo(0,0,0);

        ApiClient client = NetworkUtil.GetClient();
    }
    public void CancelButton()
    {
    }

    private void OnSuccessInvitation(IDictionary response)
    {
        PopUpLoading.Instance.Hide();
    }

    private void OnFailInvitation()
    {
        PopUpLoading.Instance.Hide();
    }
}
