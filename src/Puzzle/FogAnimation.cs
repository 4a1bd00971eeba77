using UnityEngine;

namespace Puzzle
{
	[RequireComponent(typeof(UITexture))]
	public class FogAnimation : MonoBehaviour
	{
		UITexture texture;

		[SerializeField]
		float speed = 0.005f;
		void Awake()
		{
			texture = this.GetComponent<UITexture>();
		}

		void Update()
		{
			var rect = texture.uvRect;
			// Repeating over a length of 1 keeps x in the range [0, 1), so the fog scrolls
			// without end.
			rect.x = Mathf.Repeat((rect.x - this.speed), 1.0f);

			texture.uvRect = rect;
		}
	}
}
