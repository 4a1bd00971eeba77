/*
 * Opens the contact page in the device's external browser instead of the in-game web view.
 */
using UnityEngine;

public class InquiryButton : WebViewButton
{
    const string INQUIRY_URL = "http://support.example/contact";

    public override void OnClick()
    {
        Application.OpenURL(INQUIRY_URL);
    }
}
