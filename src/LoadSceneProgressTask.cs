/*
 * Reports an asynchronous scene load as a progress task, counting 0.9 as finished.
 */
using UnityEngine;

public class LoadSceneProgressTask : ProgressTask
{
	public LoadSceneProgressTask(AsyncOperation loadScene)
	{
		this.loadScene = loadScene;
	}

	public float GetProgress()
	{
		// Dividing by 0.9 maps that ceiling to 1, so 0.45 reads as 0.5.
		return loadScene.progress / 0.9f;
	}

	public bool HasFinished()
	{
		return loadScene.progress >= 0.9f;
	}

	private AsyncOperation loadScene;
}
