/*
 * Plays the particle at once, then after a delay tweens from wherever the object is to the target,
 * turned to face along its path.
 */
using UnityEngine;

namespace Puzzle
{
	[RequireComponent(typeof(TweenPosition))]
	public class DropCardEffect : MonoBehaviour
	{
		ParticleSystem particle;

		TweenPosition moveTween;

		void Awake()
		{
			this.particle = GetComponent<ParticleSystem>();
			this.moveTween = GetComponent<TweenPosition>();
		}

		void OnEnable()
		{
			// Re-enabling restarts the tween and clears the rotation left from the previous drop.
			this.moveTween.ResetToBeginning();
			this.transform.rotation = Quaternion.identity;
		}

		public void Drop(Vector3 to, float sec)
		{
			this.moveTween.to = to;
			this.particle.Play();
			Invoke("Move", sec);
		}

		void Move()
		{
			this.moveTween.SetStartToCurrentValue();

			var vec = this.moveTween.to - this.moveTween.from;
			var angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
			// Atan2 gives the direction in degrees: (1, 1) gives 45, so z becomes -45.
			this.transform.rotation = Quaternion.Euler(0, 0, -angle);

			this.moveTween.PlayForward();
		}
	}
}
