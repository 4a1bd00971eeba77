// Stand-in for the NGUI toolkit: UIInput, a text field; onChange runs when its value changes, onSubmit when it is submitted.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string text = "";

	public string value
	{
		get { return text; }
		set
		{
			string v = value ?? "";
			if (v == text) return;
			text = v;
			EventDelegate.Execute(onChange);
		}
	}
}
