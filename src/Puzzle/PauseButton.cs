using UnityEngine;

namespace Puzzle
{
	public class PauseButton : MonoBehaviour
	{
		void OnClick ()
		{
			// Opens the pause overlay when the button is clicked.
			SingletonMonoBehaviour<OverlayController>.Instance.pausePanel.Show ();
		}
	}
	
}
