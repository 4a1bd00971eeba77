// Stand-in for the asset bundle downloader plug-in: downloads each bundle over WWW from the URL it was given and reports per-bundle progress and errors.
using System.Collections.Generic;
using UnityEngine;

public class BundleData
{
	public string name;
	public List<string> includs;
}

public class DownloadManager : MonoBehaviour
{
	static string manualUrl;
	static DownloadManager instance;
	readonly Dictionary<string, WWW> downloads = new Dictionary<string, WWW>();

	public static void SetManualUrl(string url) { manualUrl = url; }

	public static DownloadManager Instance
	{
		get
		{
			if (instance == null) {
				var go = new GameObject("DownloadManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DownloadManager>();
			}
			return instance;
		}
	}

	public WWW StartDownload(string bundleFile)
	{
		var www = new WWW(manualUrl + "/" + bundleFile);
		downloads[bundleFile] = www;
		return www;
	}

	public WWW GetWWW(string bundleFile)
	{
		WWW www;
		return downloads.TryGetValue(bundleFile, out www) ? www : null;
	}

	public string GetError(string bundleFile)
	{
		WWW www;
		return downloads.TryGetValue(bundleFile, out www) ? www.error : null;
	}

	// The share of the bundles downloaded without error.
	public float ProgressOfBundles(string[] bundleFiles)
	{
		if (bundleFiles.Length == 0) return 1f;
		int done = 0;
		foreach (var file in bundleFiles) {
			if (GetWWW(file) != null && GetError(file) == null) done++;
		}
		return (float)done / bundleFiles.Length;
	}
}
