// Stand-in for the NGUI toolkit: UITweener and the tweens the game uses (TweenAlpha, TweenPosition, TweenScale).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public AnimationCurve animationCurve;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float sign = 1f;
	bool started;

	// A tween waits until it is played (or enabled), as scenes keep the tweens that code plays.
	protected UITweener()
	{
		on = false;
	}
	float delayLeft;
	float lastTime;

	void OnEnable()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	// Runs from `from` to `to` (or back) while enabled, on unscaled time (it goes on while the game
	// is paused with timeScale 0); at the end it stops and runs onFinished.
	void Update()
	{
		float dt = Mathf.Max(0f, Time.realtimeSinceStartup - lastTime);
		lastTime = Time.realtimeSinceStartup;
		if (!started)
		{
			started = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			if (delayLeft > 0f) return;
			dt = -delayLeft;
		}
		factor += (duration > 0f ? dt / duration : 1f) * sign;
		bool done = sign > 0f ? factor >= 1f : factor <= 0f;
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float f);

	public void Play(bool forward)
	{
		sign = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		started = false;
		factor = sign < 0f ? 1f : 0f;
		OnUpdate(factor);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.sign = 1f;
		tween.started = false;
		tween.factor = 0f;
		tween.enabled = true;
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the object's widget.
	float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}

	protected override void OnUpdate(float f)
	{
		value = from + (to - from) * f;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from + (to - from) * f;
	}

	public void SetStartToCurrentValue()
	{
		from = transform.localPosition;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f)
	{
		transform.localScale = from + (to - from) * f;
	}
}
