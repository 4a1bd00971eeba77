/*
 * Shows the game timer's time, truncated to whole units, every frame. It switches digit formats
 * and child sprite names between their Normal and Alert variants.
 */
using UnityEngine;

namespace Puzzle
{
	public class ElapsedTimeDisplay : MonoBehaviour
	{
		[SerializeField]
		TimeDisplay display;

		Number[] numbers;
		UISprite[] sprites;

		GameTimer timer;

		void Awake()
		{
			this.timer = SingletonMonoBehaviour<GameTimer>.Instance;
			// Setting the time in Awake shows a value before the first Update.
			this.display.SetTime((int)timer.GetTime());
		}

		void Start()
		{
			// Start caches the digits and sprites once, so children added later aren't recolored.
			numbers = this.display.gameObject.GetComponentsInChildren<Number> ();
			sprites = this.GetComponentsInChildren<UISprite>();
		}

		public void NormalColor()
		{
			foreach (var num in numbers) {
				num.SetSpriteNameFormat("battle_CenterNO{0}_Normal");
			}
			foreach (var sprite in sprites)
			{
				// Replace swaps only the matching substring, so names without it are left
				// unchanged and repeated calls do no harm.
				sprite.spriteName = sprite.spriteName.Replace("Alert", "Normal");
			}
		}

		public void AlertColor()
		{
			foreach (var num in numbers) {
				num.SetSpriteNameFormat("battle_CenterNO{0}_Alert");
			}
			foreach (var sprite in sprites)
			{
				sprite.spriteName = sprite.spriteName.Replace("Normal", "Alert");
			}
		}

		void Update()
		{
			this.display.SetTime((int)timer.GetTime());
		}
	}
}
