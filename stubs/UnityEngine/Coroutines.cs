// Stand-in for the Unity engine: coroutines and what they wait on.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		public bool allowSceneActivation = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, stopped;
		internal object waiting;   // what the routine yielded last
		internal float resumeAt;   // for WaitForSeconds
		internal int steppedFrame = -1;

		internal bool AtEndOfFrame { get { return waiting is WaitForEndOfFrame; } }

		// Whether the routine may go on in the frame's coroutine pass.
		internal bool Ready
		{
			get {
				if (steppedFrame == Time.frameCount) return false;
				if (waiting is WaitForSeconds) return Time.time >= resumeAt;
				if (waiting is WaitForEndOfFrame) return false;
				if (waiting is Coroutine c) return c.done;
				if (waiting is AsyncOperation op) return op.isDone;
				return true;
			}
		}

		// Runs the routine to its next yield.
		internal void Step()
		{
			steppedFrame = Time.frameCount;
			bool more;
			try {
				more = routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogError(e.ToString());
				more = false;
			}
			if (stopped) return;
			if (!more) {
				done = true;
				Engine.coroutines.Remove(this);
				return;
			}
			waiting = routine.Current;
			if (waiting is WaitForSeconds w) resumeAt = Time.time + w.seconds;
		}
	}
}
