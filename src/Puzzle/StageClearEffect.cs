/*
 * Plays the stage-clear effect: it spawns flare and noise prefabs under this object, then one
 * second later swaps the background to the clear texture. ChangeBackground depends on Play having
 * already stored noiseParticle.
 */
using UnityEngine;

namespace Puzzle
{
	public class StageClearEffect : SingletonMonoBehaviour<StageClearEffect>
	{
		[SerializeField] private GameObject FlarePrefab;
		[SerializeField] private GameObject NoisePrefab;

		[SerializeField] private Texture2D clearTextrue;

		private ParticleSystem noiseParticle;

		[ContextMenu("Play")]
		public void Play()
		{
			// Invoke's delay and the particles run on scaled time, so the time scale is restored
			// to normal before they start.
			Time.timeScale = 1f;

			GameObject flare = Instantiate(FlarePrefab) as GameObject;
			flare.transform.parent = transform;


			GameObject noise = Instantiate (NoisePrefab) as GameObject;
			noiseParticle = noise.GetComponent<ParticleSystem>();
			noise.transform.parent = transform;

			Invoke("ChangeBackground", 1.0f);
		}


		void ChangeBackground()
		{
			BackgroundPanel background = SingletonMonoBehaviour<BackgroundPanel>.Instance;
			background.SetTexture(clearTextrue);
			// A full 0..1 UV rect shows the whole clear texture.
			background.SetUVRect(new Rect(0, 0, 1, 1));

			noiseParticle.Stop();
		}
	}
}
