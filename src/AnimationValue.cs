using UnityEngine;
using System.Collections;

/// <summary>
/// Animated number. Increase and Decrease move currentValue to its target at once and clamp it
/// through Validate. iTween then tweens from the old value to the new one over changeTime, calling
/// UpdateValue each frame so a subclass can display the value in between, and calls OnComplete at
/// the end.
/// </summary>
public abstract class AnimationValue : MonoBehaviour {
	[SerializeField]protected float currentValue;
	[SerializeField]protected bool ignoreTimeScale;
	
	public abstract void UpdateValue(float value);
	
	[SerializeField]protected float changeTime = 0.5f;
	[SerializeField]protected iTween.EaseType easeType = iTween.EaseType.easeOutQuint;
	
	public virtual void Increase(float amount){
		ChangeValue(amount);
	}
	
	public virtual void Decrease(float amount){
		ChangeValue(-amount);
	}
	
	protected virtual void Validate(){
		// The default floor is zero, so Decrease(5) from 3 animates 3 to 0.
		currentValue = Mathf.Max(currentValue, 0f);
	}
	
	void ChangeValue(float delta){
		float from = currentValue;
		// Only the display is animated: a second call during a tween starts from the new target,
		// not from the value on screen.
		currentValue += delta;
		Validate();
		Hashtable args = iTween.Hash(
			"from", from,
			"to", currentValue,
			"time", changeTime,
			"onupdate", "UpdateValue",
			"easetype", easeType,
			"ignoretimescale", ignoreTimeScale,
			"oncomplete", "OnComplete",
			"oncompletetarget", gameObject);
		iTween.ValueTo(gameObject, args);
	}
	
	public virtual void OnComplete(){
	}
}
