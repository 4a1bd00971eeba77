/*
 * Event handler for a puzzle battle. On start it runs the phase sequence, narrows the background
 * UV rect for single-wave battles, counts down and shows the wave message. On the first wave it
 * starts the timer and enables the current phase, and the other events do nothing.
 */
using UnityEngine;

namespace Puzzle
{
	public class DefaultHandler : SingletonMonoBehaviour<DefaultHandler>, EventNotifier.Handler
	{
		private PhaseSequence sequence;

		public void OnStart()
		{
			sequence = SingletonMonoBehaviour<PhaseSequence>.Instance;
			sequence.StartSequence();
			if (sequence.MaxWaveCount == 1)
			{
				SingletonMonoBehaviour<BackgroundPanel>.Instance.SetUVRect(new Rect(0.25f, 0.25f, 0.50f, 0.75f));
			}

			SingletonMonoBehaviour<CenterDisplay>.Instance.CountDown();
			
			StartCoroutine(sequence.ShowWaveMessage());
		}

		private void StartTimer()
		{
		}

		public void OnFirstWave()
		{
			SingletonMonoBehaviour<CenterDisplay>.Instance.StartTimer();
			sequence.Peek().Enable();
		}

		public void OnReady()
		{
			
		}

		public void OnAttack()
		{
			
		}

		public void OnDamage()
		{
		}

		public void OnCutIn()
		{
			
		}
	}
}
