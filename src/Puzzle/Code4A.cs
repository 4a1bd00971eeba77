/*
 * An ATFieldEnemy whose renderers are the skinned mesh renderers in its children.
 */
using UnityEngine;

namespace Puzzle {
	public class Code4A : ATFieldEnemy {
		public override Renderer[] GetRenderer() {
			return this.GetComponentsInChildren<SkinnedMeshRenderer>();
		}
	}
}
