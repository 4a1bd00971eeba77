/*
 * Starts unloading unused assets on construction and reports that operation's progress and
 * completion.
 */
using UnityEngine;

public class UnloadAssetTask :  ProgressTask
{
	public UnloadAssetTask()
	{
		unloadAsset = Resources.UnloadUnusedAssets();
	}

	public float GetProgress()
	{
		return unloadAsset.progress;
	}

	public bool HasFinished()
	{
		return unloadAsset.isDone;
	}

	private AsyncOperation unloadAsset;
}
