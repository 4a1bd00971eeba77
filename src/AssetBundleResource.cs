/*
 * Downloads a JSON map of asset bundles from a base url, records which bundle holds each asset by
 * file name without extension, and starts a DownloadManager download for every listed bundle.
 * GetProgress, HasFinished and GetErrors poll those downloads, and Load pulls an asset out of its
 * bundle. LoadResourceMap has to finish before the polling methods run, since they read
 * assetBundles.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleResource : SingletonMonoBehaviour<AssetBundleResource>, ProgressTask
{
	private IDictionary<string, string> assetDict;
	private IList<string> assetBundles;
	private string mapError;
	private bool initialized;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		assetDict = new Dictionary<string, string>();
		initialized = false;
	}

	public IEnumerator LoadResourceMap(string url)
	{
		// Only the first call registers its url with DownloadManager; later calls fetch a new map
		// but keep that first url.
		if(!initialized)
		{
			DownloadManager.SetManualUrl(url);
		}

		initialized = true;
		var bundleData = new WWW(url + "/BMData");
		yield return bundleData;

		// A failed map leaves no bundles to fetch; GetErrors reports it and GetProgress stays at 0.
		mapError = bundleData.error;
		if(!string.IsNullOrEmpty(mapError))
		{
			assetBundles = new List<string>();
			bundleData.Dispose();
			yield break;
		}

		var textAsset = bundleData.assetBundle.Load("BundleData") as TextAsset;
		var mapData = LitJson.JsonMapper.ToObject<List<BundleData>>(textAsset.text);

		assetBundles = mapData.Select((assetBundle) => {
			var name = assetBundle.name + ".assetBundle";
			var assetMap = assetBundle.includs.ToDictionary(e => Path.GetFileNameWithoutExtension(e), e => name);
			// Names from this bundle override earlier entries: if a and b both include x.png, x
			// maps to b.assetBundle. A name repeated inside one bundle makes ToDictionary throw.
			assetDict = assetMap.Concat(assetDict.Where(p => !assetMap.ContainsKey(p.Key)))
				.ToDictionary(e => e.Key, e => e.Value);
			return name;
		}).ToList();

		// The map bundle is unloaded with its objects once its text has been parsed.
		bundleData.assetBundle.Unload(true);
		bundleData.Dispose();

		var manager = DownloadManager.Instance;
		foreach(var name in assetBundles)
		{
			manager.StartDownload(name);
		}
	}

	/// <summary>
	/// Needs LoadResourceMap to have run, or assetBundles is null.
	/// </summary>
	public IList<string> GetErrors()
	{
		return assetBundles.Select((bundle) => DownloadManager.Instance.GetError(bundle)).Concat(new[] { mapError })
			.Where((error) => !string.IsNullOrEmpty(error)).ToList();
	}

	public float GetProgress()
	{
		return string.IsNullOrEmpty(mapError) ? DownloadManager.Instance.ProgressOfBundles(assetBundles.ToArray()) : 0f;
	}

	public bool HasFinished()
	{
		// Approximately lets a float near 1 count as done; after a map error progress is 0, so
		// this stays false.
		return Mathf.Approximately(1f, GetProgress());
	}

	public T Load<T>(string assetName) where T : class
	{
		if(!assetDict.ContainsKey(assetName)) return null;

		var www = DownloadManager.Instance.GetWWW(assetDict[assetName]);
		return www.assetBundle.Load(assetName) as T;
	}
}
