// Stand-in for the NGUI toolkit: UIProgressBar and its kinds (UISlider, UIScrollBar): a value 0..1 that runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float current;

	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == current) return;
			current = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
}

public class UIScrollBar : UIProgressBar
{
	public float barSize = 1f;
}
