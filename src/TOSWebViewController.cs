/*
 * Terms web view whose close button records agreement by copying the current terms version to the
 * agreed version before closing.
 */
using UnityEngine;

public class TOSWebViewController : WebViewController
{
    public override void CloseButton()
    {
        PlayerStatus.agreedtosVersion = PlayerStatus.tosVersion;
        base.CloseButton();
    }

    void Start()
    {
        ChangeUnderButtonSprite("btn_Consent");
    }
}
