/*
 * Present badge: a zero count disables the icon and hides the label, and any other count enables
 * the icon and shows the number.
 */
using UnityEngine;

public class PresentButton : MonoBehaviour {

	[SerializeField] UIButton presentIcon;
	[SerializeField] UILabel presentLabel;
	
	public void SetPresentNum(int count)
	{
		if (count == 0)
		{
			presentIcon.isEnabled = false;
			presentLabel.alpha = 0f;
		}
		else
		{
			presentIcon.isEnabled = true;
			presentLabel.alpha = 1f;
			presentLabel.text = count.ToString();
		}
	}
}
