/*
 * Counts time passed to AddTime toward a limit; progress caps at 1, but the task finishes only
 * once elapsed time is strictly past the limit.
 */
using UnityEngine;

public class TimeProgressTask : ProgressTask
{
	public TimeProgressTask(float limit)
	{
		limitTime = limit;
	}

	public void AddTime(float time)
	{
		elapsedTime += time;
	}

	public float GetProgress()
	{
		return Mathf.Min(elapsedTime / limitTime, 1);
	}

	public bool HasFinished()
	{
		return elapsedTime > limitTime;
	}

	private float elapsedTime;
	private float limitTime;
}
