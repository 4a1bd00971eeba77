/*
 * Relays OnAttack to the Enemy on this object or a parent, cached in Awake.
 */
using UnityEngine;

namespace Puzzle
{
	public class AttackEventReceiver : MonoBehaviour
	{
		private void Awake()
		{
			this.enemy = base.transform.GetComponentInParent<Enemy>();
		}

		private void OnAttack()
		{
			this.enemy.AttackPlayer();
		}

		private Enemy enemy;
	}
}
