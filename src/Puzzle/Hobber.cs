/*
 * An enemy whose renderers are assigned in the Inspector and returned by GetRenderer instead of
 * null.
 */
using UnityEngine;

namespace Puzzle {
	public class Hobber : MecanimEnemy {
		[SerializeField]
		private Renderer[] renderers;

		public override Renderer[] GetRenderer() {
			return renderers;
		}
	}
}
