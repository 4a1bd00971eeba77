// Stand-in for the NGUI toolkit: UIPlayTween, which plays the tweens of its object and its active children.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public bool resetOnPlay;

	public void Play(bool forward)
	{
		foreach (UITweener tween in GetComponentsInChildren<UITweener>())
		{
			tween.Play(forward);
			if (resetOnPlay) tween.ResetToBeginning();
		}
	}
}
