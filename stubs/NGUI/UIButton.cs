// Stand-in for the NGUI toolkit: UIButton, which runs its onClick list when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public string normalSprite = "";
	public string pressedSprite = "";
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool buttonEnabled = true;

	// A disabled button takes no touches (UICamera skips it) and runs no handlers.
	public bool isEnabled
	{
		get { return buttonEnabled; }
		set { buttonEnabled = value; }
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}

	protected virtual void OnPress(bool isPressed)
	{
	}

	protected virtual void OnDragOut()
	{
	}

	protected virtual void OnHover(bool isOver)
	{
	}
}
