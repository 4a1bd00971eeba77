/*
 * Singleton error dialog: SetError sets the message, AddCallback or SetCallBacks adds one button
 * per label and action under a grid, and Show activates the root. Buttons build up across calls
 * until Hide deactivates the root and destroys and forgets every button. HasError reports whether
 * the root is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ErrorPanel : SingletonMonoBehaviour<ErrorPanel> {

	[SerializeField]
	GameObject errorButtonPrefab;

	[SerializeField]
	GameObject root, buttonRoot;

	[SerializeField]
	UILabel errorMessage;

	IList<GameObject> _buttons;
	/// <summary>
	/// Created on first use, so Hide works even when no button was ever added.
	/// </summary>
	IList<GameObject> buttons { get {
				return _buttons ?? (_buttons = new List<GameObject>());
		}
	}

	public void SetError(string message) {
		errorMessage.text = message;
	}

	public void AddCallback(string label, ErrorButton.Callback callback) {
		AddCallback(new ErrorCallback(label, callback));
	}

	public void AddCallback(ErrorCallback callback) {
		GameObject button = NGUITools.AddChild(buttonRoot, errorButtonPrefab);
		ErrorButton errorButton = button.GetComponent<ErrorButton>();
		errorButton.SetCallBack(callback);
		buttons.Add(button);
		// Asks the grid to lay out its children again so the new button takes its place.
		buttonRoot.GetComponent<UIGrid>().repositionNow = true;
	}

	public void SetCallBacks(IList<ErrorCallback> callbacks) {
		foreach (ErrorCallback callback in callbacks) {
			AddCallback(callback);
		}
		buttonRoot.GetComponent<UIGrid>().repositionNow = true;
	}

	public void Show() {
		root.SetActive(true);
	}

	public void Hide() {
		root.SetActive(false);
		foreach (GameObject button in buttons) {
			button.SetActive(false);
			NGUITools.DestroyImmediate(button);
		}
		buttons.Clear();
	}

	public bool HasError() {
		return root.activeSelf;
	}
}
