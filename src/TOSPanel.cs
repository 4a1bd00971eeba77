/*
 * Terms popup that shows the iOS or Android label according to the API client's device kind. It
 * then resets the scroll view to its initial position.
 */
using Network;
using UnityEngine;

public class TOSPanel : MonoBehaviour {


    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private GameObject iPhoneLabel;

    [SerializeField]
    private GameObject androidLabel;

	public void Show () {
        GetComponent<PopUpWindow>().Show();
        // Other device kinds activate neither label.
        switch (EvaApiClient.Instance.deviceKind)
        {
            case DeviceKind.iOS:
                iPhoneLabel.SetActive(true);
                break;
            case DeviceKind.Android:
                androidLabel.SetActive(true);
                break;
        }
        
        scrollView.ResetPosition();
	}

    public void Hide()
    {
        GetComponent<PopUpWindow>().Hide();
    }
	
}
