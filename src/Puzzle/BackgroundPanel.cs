/*
 * Scene-wide singleton exposing a background UITexture's UV rect and texture, plus a shadow
 * position tween.
 */
using UnityEngine;

namespace Puzzle
{
	public class BackgroundPanel : SingletonMonoBehaviour<BackgroundPanel>
	{
		public void SetUVRect(Rect rect)
		{
			this.texture.uvRect = rect;
		}

		public Rect GetUVRect()
		{
			return this.texture.uvRect;
		}

		public void MoveShadow()
		{
			// Rewinding first makes each call replay the full tween from its start.
			this.posTween.ResetToBeginning();
			this.posTween.PlayForward();
		}

		public void SetTexture(Texture tex)
		{
			if (tex == null)
			{
				return;
			}
			this.texture.mainTexture = tex;
		}

		[SerializeField]
		private UITexture texture;

		[SerializeField]
		private TweenPosition posTween;
	}
}
