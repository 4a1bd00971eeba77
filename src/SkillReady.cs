/*
 * Indicator for a ready skill. SetElementType spawns the particle for an element index, and it
 * must be called before Play. Play fires the particle, moves the object up and plays the alpha
 * tween in reverse. Hide moves it back and plays alpha forward, and Cancel reverses both tweens.
 */
using UnityEngine;

public class SkillReady : MonoBehaviour
{
	enum State { Inactive, Active }

	State state = State.Inactive;

	[SerializeField]
	GameObject[] prefabs;

	ParticleSystem readyEffect;

	TweenAlpha alphaAnimation;

	TweenPosition moveAnimation;

	void Awake ()
	{
		this.alphaAnimation = GetComponent<TweenAlpha>();
		this.moveAnimation= GetComponent<TweenPosition>();
	}

	void Start()
	{
		// The tween runs from the resting position to 10 units above it.
		this.moveAnimation.from = transform.localPosition;

		var to = transform.localPosition;
		to.y += 10;

		this.moveAnimation.to = to;
	}

	public void SetElementType(int type)
	{
		var obj = NGUITools.AddChild(gameObject, prefabs[type]);
		readyEffect = obj.GetComponent<ParticleSystem>();
	}

	public void Play()
	{
		readyEffect.Play();
		moveAnimation.PlayForward();
		alphaAnimation.PlayReverse();
	}

	public void Hide()
	{
		moveAnimation.PlayReverse();
		alphaAnimation.PlayForward();
	}

	public void Cancel()
	{
		moveAnimation.PlayReverse();
		alphaAnimation.PlayReverse();
	}
}
