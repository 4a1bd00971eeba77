/*
 * Switches all listed sprites together: ChangeReverse gives the normal frame and ChangeForward
 * gives the alert frame.
 */
using UnityEngine;

public class DisplayFrame : MonoBehaviour
{
	[SerializeField]
	ChangeableSprite[] sprites;

	public void NormalFrame()
	{
		foreach (var sprite in sprites)
		{
			sprite.ChangeReverse();
		}
	}

	public void AlertFrame()
	{
		foreach (var sprite in sprites)
		{
			sprite.ChangeForward();
		}
	}
}
