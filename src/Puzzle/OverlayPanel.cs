/*
 * Base for battle overlays. Show freezes the puzzle and Hide resumes it, and MoveToStageScene ends
 * the battle. In a tutorial it hands over to the tutorial controller. Otherwise it sends the
 * battle result request and loads the next scene.
 */
using System.Linq;

using UnityEngine;
using Master;
using Response;

namespace Puzzle
{
	[RequireComponent (typeof(HideForegroundParticle))]
	public class OverlayPanel : MonoBehaviour
	{
		private Camera effectCamera;
		HideForegroundParticle hideParticle;
		PuzzleController controller;
		public bool followFriend;
		Network.IRequest resultRequest;

		public virtual void MoveToStageScene()
		{			
			Time.timeScale = 1.0f;

			if(PlayerStatus.IsInTutorial())
			{
				// A tutorial battle always picks tips tagged as result 1 and skips sending the
				// result.
				Tips.nextTips = Tips.GetValidTips(3).Where(t => t.missionResult == 1).ToList<Tips>();
				SingletonMonoBehaviour<TutorialController>.Instance.FinishBattle();
				return;
			}
			SendMissionResult();
		}

		bool IsClearMission ()
		{
			var sequence = SingletonMonoBehaviour<PhaseSequence>.Instance;
			// A mission counts as cleared only when every wave was cleared.
			return sequence.MaxWaveCount == sequence.ClearWaveCount;
		}

		protected bool IsFirstClear ()
		{
			if (!IsClearMission ()) {
				return false;
			}
			var stage = SingletonMonoBehaviour<BattleSerializeData>.Instance.stage;
			var mission = Response.Mission.all [stage.missionId];
			// The mission's clearFlg is read to tell whether this is the first clear.
			return !mission.clearFlg;
		}

		protected void SaveResult ()
		{
			resultRequest = SingletonMonoBehaviour<BattleSerializeData>.Instance.MakeRequest (
						SingletonMonoBehaviour<PhaseSequence>.Instance.ClearWaveCount
						, (int)SingletonMonoBehaviour<GameTimer>.Instance.GetTime()
						, this.IsClearMission ()
						, this.followFriend);
		}

		void SendMissionResult ()
		{
			// The request is built here only if SaveResult has not already been called.
			if (this.resultRequest == null) {
				this.SaveResult();
			}

			SingletonMonoBehaviour<TaskList>.Instance.StartRequest (this.resultRequest);

			// Result 1 picks tips for a cleared mission and 2 picks tips for a failed one.
			long resultType = this.IsClearMission () ? 1 : 2;

			Tips.nextTips  = Tips.GetValidTips(3).Where(t => t.missionResult == resultType).ToList<Tips>();
			PlayerStatus.nextScene = "menuStage";
			var stage = SingletonMonoBehaviour<BattleSerializeData>.Instance.stage;
			var mission = Master.Mission.Find (stage.missionId);
			// The after-mission scenario plays only on a first clear, and only when the mission
			// defines one. Every other result goes to the loading scene.
			if (mission.afterSinario != string.Empty && IsFirstClear ()) {
				PlayerStatus.scenarioName = mission.afterSinario;
				SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
				Application.LoadLevel ("ADV");
			} else {
				Application.LoadLevel ("loading");
			}
		}

		Camera EffectCamera {
			get {
				if (effectCamera != null) {
					return effectCamera;
				}
				// Looked up by name once, then cached.
				var obj = GameObject.Find ("EffectCamera");
				return effectCamera = obj.GetComponent<Camera> ();
			}
		}

		HideForegroundParticle HideParticle {
			get { 
				return hideParticle ?? (hideParticle = GetComponent<HideForegroundParticle>()); 
			} 
		}

		protected PuzzleController Controller {
			get { 
				return controller ?? (controller = FindObjectOfType<PuzzleController> ()); 
			} 
		}

		public virtual void Show ()
		{
			Controller.Pause ();
			// Time scale 0 stops time-based gameplay while the overlay is up, and Hide sets it
			// back to 1.
			Time.timeScale = 0;
			gameObject.SetActive (true);
			HideParticle.Hide ();
			this.EffectCamera.enabled = false;
		}

		public virtual void Hide ()
		{
			this.EffectCamera.enabled = true;
			HideParticle.Restore ();
			Controller.Resume ();
			Time.timeScale = 1;
		}
	}
	
}
