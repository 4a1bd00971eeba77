// Stand-in for the iTween plug-in: MoveTo, ValueTo and Stop, moving values over simulated time and calling onupdate/oncomplete by name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuart, easeOutQuint, easeOutExpo }

	public enum LoopType { none, loop }

	Hashtable args;
	bool isMove, isLocal, ignoreTimeScale;
	Vector3[] path;     // MoveTo: the points passed through
	float from, to;     // ValueTo
	float duration, elapsed, lastRealtime;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		// An odd count silently drops the last argument here; iTween logs an error and returns
		// null.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tween = Launch(target, args);
		tween.isMove = true;
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 start = tween.isLocal ? target.transform.localPosition : target.transform.position;
		if (args.ContainsKey("path")) {
			var points = (Vector3[])args["path"];
			bool toPath = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
			tween.path = toPath ? new Vector3[points.Length + 1] : points;
			if (toPath) {
				tween.path[0] = start;
				points.CopyTo(tween.path, 1);
			}
		} else {
			Vector3 end = start;
			if (args.ContainsKey("x")) end.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) end.y = Convert.ToSingle(args["y"]);
			if (args.ContainsKey("z")) end.z = Convert.ToSingle(args["z"]);
			tween.path = new Vector3[] { start, end };
		}
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = Launch(target, args);
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	static iTween Launch(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		// The delay and speed keys go unread; iTween waits delay seconds and can derive the time
		// from speed.
		tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		if (args.ContainsKey("easetype")) {
			object e = args["easetype"];
			tween.ease = e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e) : (EaseType)e;
		}
		if (args.ContainsKey("looptype")) tween.loop = (LoopType)args["looptype"];
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.lastRealtime = Time.realtimeSinceStartup;
		return tween;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		elapsed += ignoreTimeScale ? now - lastRealtime : Time.deltaTime;
		lastRealtime = now;
		bool done = elapsed >= duration;
		if (done && loop == LoopType.loop) {
			elapsed = duration > 0f ? elapsed % duration : 0f;
			done = false;
		}
		Apply(done ? 1f : Ease(elapsed / duration));
		if (!done) return;
		Destroy(this);
		if (args.ContainsKey("oncomplete")) {
			var receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			// oncompleteparams is ignored; iTween sends it as the message argument.
			receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply(float t)
	{
		// iTween itself follows a curved spline through the path points, not straight segments.
		if (isMove) {
			// Straight lines through the points, each taking an equal share of the time.
			float f = t * (path.Length - 1);
			int i = Math.Min((int)f, path.Length - 2);
			Vector3 a = path[i], b = path[i + 1];
			float u = f - i;
			Vector3 p = a + (b - a) * u;
			if (isLocal) transform.localPosition = p; else transform.position = p;
		} else if (args.ContainsKey("onupdate")) {
			float v = from + (to - from) * t;
			object value = args["from"] is int ? (object)(int)Math.Round(v) : v;
			// onupdatetarget is ignored; iTween sends the update to that object when it is given.
			gameObject.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Ease(float t)
	{
		switch (ease) {
		case EaseType.easeInOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
		case EaseType.easeOutQuint: return 1f - (float)Math.Pow(1f - t, 5);
		case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2f, -10f * t);
		default: return t;
		}
	}
}
