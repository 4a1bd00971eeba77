/*
 * Plays the se001 effect via AudioManager, from an instance or statically.
 */
using UnityEngine;

public class DecisionSound : MonoBehaviour
{
	public void Play()
	{
		AudioManager.Instance.PlaySE("se001");
	}

	public static void PlaySE()
	{
		AudioManager.Instance.PlaySE("se001");
	}
}
