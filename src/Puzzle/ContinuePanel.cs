/*
 * Runs the continue offer in battle. Show resets the current phase, clears obstacles and opens the
 * panel half a second later. ConfirmContinu picks the purchase window when stones are short and
 * the continue window otherwise. The continue window's Continue posts "mission/continue" with the
 * stage and current wave, showing a loading popup until the reply. On success the user status is
 * updated, PlayerStatusController continues, and the panel closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle {
	public class ContinuePanel : OverlayPanel {
		[SerializeField] private TweenAlpha showTween;
		[SerializeField] private GameObject continueWindowPrefab;
		[SerializeField] private GameObject exitWindowPrefab;
		[SerializeField] private GameObject purchaseWindowPrefab;
		private IConfirmWindow _continueConfirm;
		private IConfirmWindow _exitConfirm;
		private IConfirmWindow _purchaseConfirm;

		private Phase current{
			get{
				return SingletonMonoBehaviour<PhaseSequence>.Instance.Peek();
			}
		}
		IConfirmWindow continueConfirm{
			get{
				return this.MakeConfirmWindow(this.continueWindowPrefab,ref this._continueConfirm);
			}
		}
		IConfirmWindow exitConfirm{
			get{
				return this.MakeConfirmWindow(exitWindowPrefab,ref this._exitConfirm);
			}
		}
		IConfirmWindow purchaseConfirm{
			get{
				return MakeConfirmWindow(purchaseWindowPrefab,ref this._purchaseConfirm);
			}
		}
		/// <summary>
		/// Creates the window from its prefab on first use and stores it through ref in the
		/// matching field, so each window is built once; the component is found as the
		/// ConfirmWindow base.
		/// </summary>
		IConfirmWindow MakeConfirmWindow(GameObject prefab,ref IConfirmWindow window){
			if(window != null){
				return window;
			}
			var obj = NGUITools.AddChild(this.gameObject,prefab);
			return window = obj.GetComponent<ConfirmWindow>();
		}
		public override void Show(){
			current.ContinueReset();
			SingletonMonoBehaviour<PieceContainer>.Instance.CleanObstacles();
			// Runs through Invoke, so the string must match DelayedShow.
			Invoke("DelayedShow",0.5f);
		}
		void DelayedShow(){
			base.Show();
			showTween.PlayForward();
		}
		public void ConfirmContinu(){
			// For example, 1 stone opens the purchase window and 2 or more open the continue
			// window.
			if(PlayerStatus.stone < 2){
				this.purchaseConfirm.Show();
			}else{
				this.continueConfirm.Show();
			}
		}
		public void ConfirmExit(){
			exitConfirm.Show();
		}
		public void Continue(){
			var param = new Network.DefaultParam();
			// The stage comes from BattleSerializeData, so it must be set before a continue is
			// posted.
			param.Merge(SingletonMonoBehaviour<BattleSerializeData>.Instance.stage);
			param.AddParam(new Network.StringParam<long>("waveId",current.waveId));
			var req = Network.NetworkUtil.GetClient().MakeRequest("mission/continue",param,true);
			req.onSuccess = this.OnContinue;
			req.onFail = this.OnContinueFail;
			SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
			StartCoroutine(req.Connect());
		}
		void OnContinue(IDictionary response){
			var mission = response["mission"] as IDictionary;
			PlayerStatus.UpdateByJson((mission["userStatus"] as IDictionary));
			SingletonMonoBehaviour<PlayerStatusController>.Instance.Continue();
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
			this.Hide();
			this.gameObject.SetActive(false);
		}
		/// <summary>
		/// On failure only the loading popup closes; the panel stays open.
		/// </summary>
		void OnContinueFail(){
			SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
		}
	}
}
