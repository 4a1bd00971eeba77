/*
 * One button on the error panel: SetCallBack gives it a label and an action, and a click runs the
 * action, then hides ErrorPanel, which destroys every button including this one.
 */
using UnityEngine;

public class ErrorButton : MonoBehaviour {
	public delegate void Callback();
	[SerializeField]
	UILabel textLabel;
	Callback onClick;
	ErrorPanel parent;

	public void Awake() {
		parent = ErrorPanel.Instance;
	}

	public void SetCallBack(ErrorCallback callback) {
		textLabel.text = callback.label;
		onClick = callback.callback;
	}

	void OnClick() {
		onClick();
		parent.Hide();
	}
}

public class ErrorCallback {

	public string label;
	public ErrorButton.Callback callback;

	public ErrorCallback(string label, ErrorButton.Callback callback) {
		this.label = label;
		this.callback = callback;
	}

}
