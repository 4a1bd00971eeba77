// Stand-in for the Unity engine: MonoBehaviour (messages, coroutines, Invoke).
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Engine.Call(this, methodName, value) as IEnumerator;
			if (routine == null) return null;
			Coroutine co = StartCoroutine(routine);
			if (co != null) co.methodName = methodName;
			return co;
		}

		public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }

		public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }

		public void StopAllCoroutines() { Stop(c => true); }

		void Stop(System.Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this && match(c)).ToArray()) {
				c.stopped = true;
				Engine.coroutines.Remove(c);
			}
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
