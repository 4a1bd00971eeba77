/*
 * Gives lazy access to the pause and continue overlays. Each panel is created as a child from its
 * prefab on first access and reused after that.
 */
using UnityEngine;

namespace Puzzle
{
	/// <summary>
	/// Puzzleのオーバーレイ周りの管理をする
	/// </summary>
	public class OverlayController : SingletonMonoBehaviour<OverlayController>
	{
		[SerializeField]
		GameObject PausePanelPrefab;
		PausePanel _pausePanel;

		[SerializeField]
		GameObject ContinuePanelPrefab;
		ContinuePanel _continuePanel;
			
		/// <summary>
		/// ポーズオーバーレイpanel
		/// </summary>
		public PausePanel pausePanel {
			get {
				// Creation waits until first access, so a battle that is never paused never builds
				// the panel.
				if (_pausePanel == null) {
					_pausePanel = NGUITools.AddChild (gameObject, PausePanelPrefab).GetComponent<PausePanel> ();
				}
				return _pausePanel;
			}
		}
		
		/// <summary>
		/// コンティニュー確認ダイアログ
		/// </summary>
		public ContinuePanel continuePanel {
			get {
				if (_continuePanel == null) {
					_continuePanel = NGUITools.AddChild (gameObject, ContinuePanelPrefab).GetComponent<ContinuePanel> ();
				}
				return _continuePanel;
			}
		}
	}
	
}
