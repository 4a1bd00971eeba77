/*
 * Shows the player's stone count when opened, and on Execute hides itself and asks the parent
 * ContinuePanel to continue.
 */
using UnityEngine;

namespace Puzzle.Continue {
	public class ContinueConfirmWindow : ConfirmWindow {
		[SerializeField] private UILabel stoneLabel;
		public override void Execute(){
			this.Hide();
			this.continuePanel = this.GetComponentInParent<ContinuePanel>();
			this.continuePanel.Continue();
		}
		public override void Show(){
			stoneLabel.text = PlayerStatus.stone.ToString();
			base.Show();
		}
		ContinuePanel continuePanel;
	}
}
