/*
 * Plays the se002 effect via AudioManager, from an instance or statically.
 */
using UnityEngine;

public class CancelSound : MonoBehaviour
{
	public void Play()
	{
		AudioManager.Instance.PlaySE("se002");
	}

	public static void PlaySE()
	{
		AudioManager.Instance.PlaySE("se002");
	}
}
