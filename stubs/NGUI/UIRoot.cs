// Stand-in for the NGUI toolkit: UIRoot, the root of the UI, holding its scaling.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return scalingStyle == Scaling.FixedSize ? manualHeight : Screen.height; }
	}
}
