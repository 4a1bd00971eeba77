/*
 * Singleton that survives scene loads and tracks progress tasks: callers add tasks or start
 * requests as coroutines, then read the average progress or wait for every task to finish before
 * loading a scene. Only Clear removes tasks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Network;

public class TaskList : SingletonMonoBehaviour<TaskList>
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Add(ProgressTask task)
	{
		tasks.Add(task);
	}

	public void StartRequest(IRequest req)
	{
		tasks.Add(req);
		StartCoroutine(req.Connect());
	}

	public float GetProgress()
	{
		// An empty list counts as complete; otherwise each task weighs the same, so progresses 1
		// and 0.5 give 0.75.
		return tasks.Count == 0 ? 1f : tasks.Select(x => x.GetProgress()).Sum() / tasks.Count;
	}

	public bool HasFinished()
	{
		return tasks.All(t => t.HasFinished());
	}

	public void Clear()
	{
		tasks.Clear();
	}

	public void LoadScene(string sceneName)
	{
		StartCoroutine(WaitForFinishAndLoadScene(sceneName));
	}

	private IEnumerator WaitForFinishAndLoadScene(string sceneName)
	{
		while (!HasFinished())
		{
			yield return null;
		}
		Application.LoadLevel(sceneName);
	}

	private IList<ProgressTask> tasks = new List<ProgressTask>();
}
