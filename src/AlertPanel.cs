/*
 * Shows a timed alert popup: the label gets the message, the root object is switched on, and the
 * window hides itself after a delay, two seconds unless a time is given.
 */
using UnityEngine;

public class AlertPanel : SingletonMonoBehaviour<AlertPanel>
{
	private const float ALERT_TIME = 2f;

	[SerializeField]
	private UILabel alertLabel;
	[SerializeField]
	private PopUpWindow window;
	[SerializeField]
	private GameObject root;

	public void SetMessage(string message)
	{
		if(alertLabel == null) return;
		alertLabel.text = message;
	}

	public void Show()
	{
		if(root == null || window == null) return;

		root.SetActive(true);
		window.ShowAndAutoHide(ALERT_TIME);
	}

	public void Show(string message)
	{
		// Without root or window the label is left unchanged, so no message is stored for an alert
		// that cannot appear.
		if(root == null || window == null) return;

		SetMessage(message);
		Show();
	}

	public void Show(string message, float time)
	{
		if(root == null || window == null) return;

		SetMessage(message);
		root.SetActive(true);
		window.ShowAndAutoHide(time);
	}
}
