/*
 * Drives an enemy's Animator from the base Enemy hooks. Pause, Resume and Reset, plus the damage
 * and attack reactions, become playback changes or the "Reset", "Damage" and "Attack" triggers.
 */
using UnityEngine;

namespace Puzzle
{
	using Master;

	public class MecanimEnemy : Enemy
	{
		[SerializeField]
		protected Animator animator;

		public override void Pause ()
		{
			if (!ignoreUpdate) {
				// StartPlayback freezes the animator in place, and StopPlayback in Resume lets it
				// run again.
				animator.StartPlayback ();
			}
			base.Pause ();
		}

		public override void Resume ()
		{
			base.Resume ();
			animator.StopPlayback ();
		}

		public override void Reset ()
		{
			base.Reset ();
			animator.SetTrigger ("Reset");
		}

		protected override void Damage ()
		{
			// Does not set the trigger again while layer 0 is already in the Damage state, so
			// repeated hits do not queue more damage animations.
			if (animator.GetCurrentAnimatorStateInfo (0).IsName ("Damage")) {
				return;
			}
			animator.SetTrigger ("Damage");
		}

		protected override void Attack ()
		{
			// The attack animation is skipped while Duration is positive or once the enemy has no
			// Hp left.
			if (Duration > 0 || Hp <= 0) {
				return;
			}
			animator.SetTrigger ("Attack");
		}
        protected override EnemyStatus CreateEnemyStatus(int index)
        {
            var manager = SingletonMonoBehaviour<EnemyGaugeManager>.Instance;
            return manager.CreateMiniGauge(index);
        }

		protected override void PlayExplosionSE ()
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se025");
		}

        public override Renderer[] GetRenderer()
        {
            return GetComponentsInChildren<MeshRenderer>();
        }
    }
}
