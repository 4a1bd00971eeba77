/*
 * Plays background music loaded from asset bundles and sound effects set in the inspector, each on
 * its own child AudioSource made in Awake. Effects are found by clip name in a dictionary built
 * once, or by array index.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	[SerializeField]
	private AudioClip[] se;
	[SerializeField]
	private float seVolume;
	[SerializeField]
	private float bgmVolume;
	[SerializeField]
	private string[] preloads;

	private IDictionary<string, AudioClip> seDict;
	private AudioSource bgmSource;
	private AudioSource seSource;

	private void Awake()
	{
		var bgmGo = new GameObject("BgmSource");
		bgmSource = bgmGo.AddComponent<AudioSource>();
		bgmSource.transform.parent = transform;
		bgmSource.volume = bgmVolume;

		var seGo = new GameObject("SeSource");
		seSource = seGo.AddComponent<AudioSource>();
		seSource.transform.parent = transform;
		seSource.volume = seVolume;

		// Null slots are dropped; two clips with one name would make ToDictionary throw.
		seDict = se.Where(e => e != null).ToDictionary(e => e.name, e => e);
	}

	public void PlayBgm(string bgmName)
	{
		if (!Settings.IsBgmOn())
		return;

		// An unknown name yields a null clip from AssetBundleResource.
		bgmSource.clip = AssetBundleResource.Instance.Load<AudioClip>(bgmName);
		bgmSource.loop = true;
		bgmSource.Play();
	}

	public void StopBgm()
	{
		bgmSource.Stop();
	}

	public void PlaySE(string key)
	{
		if (!Settings.IsSeOn())
		return;

		if(!seDict.ContainsKey(key))
		{
			Debug.LogError(string.Format("Audio Clip {0} is not found.", key));
			return;
		}

		seSource.PlayOneShot(seDict[key]);
	}

	public void PlaySE(int index)
	{
		seSource.PlayOneShot(se[index]);
	}

	public void PlaySE(string key, float delay)
	{
		StartCoroutine(PlaySEWithDuration(key, delay));
	}

	/// <summary>
	/// The Settings check in PlaySE runs when the delay ends, not when it is requested.
	/// </summary>
	private IEnumerator PlaySEWithDuration(string key, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlaySE(key);
	}
}
