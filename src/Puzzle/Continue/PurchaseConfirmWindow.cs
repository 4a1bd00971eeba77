/*
 * Confirms buying stones: Execute opens a stone-purchase window, created once and then reused,
 * with this object as its listener. A cancel closes only that window. A success closes both
 * windows and calls the parent ContinuePanel's ConfirmContinu again, which picks a window by the
 * new stone count.
 */
using UnityEngine;

namespace Puzzle.Continue {
	public class PurchaseConfirmWindow : ConfirmWindow ,IPurchaseEventListener{
		[SerializeField] private GameObject buyStoneWindowPrefab;
		[SerializeField] private UILabel stoneLabel;

		public override void Execute(){
			if(this.purchaseWindow == null){
				this.purchaseWindow = NGUITools.AddChild(gameObject,buyStoneWindowPrefab);
				this.buystoneView = this.purchaseWindow.GetComponent<BuyStoneWindowScript>();
				this.buystoneView.SetListener(this);
			}
			this.purchaseWindow.GetComponent<PopUpWindow>().Show();
		}
		public override void Show(){
			stoneLabel.text =string.Format("{0}個",PlayerStatus.stone);
			base.Show();
		}
		GameObject purchaseWindow;
		BuyStoneWindowScript buystoneView;
		public void OnCancel(){
			this.purchaseWindow.GetComponent<PopUpWindow>().Hide();
		}
		public void OnSuccess(){
			this.purchaseWindow.GetComponent<PopUpWindow>().Hide();
			this.Hide();
			var continuePanel = GetComponentInParent<ContinuePanel>();
			continuePanel.ConfirmContinu();
		}
	}
}
