/*
 * Drives the player's HP in battle. It applies damage reduced by deck defence, heals, and restores
 * HP on continue, keeping the HP gauge, hex alert, frames and time display matched to the HP rate.
 * Awake finds its objects by scene name and type, so they must exist by then. When HP reaches zero
 * the link queue is cleared, and then either a tutorial message leads to an automatic continue or
 * the continue panel is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Puzzle {
public class PlayerStatusController : SingletonMonoBehaviour<PlayerStatusController> {

	private enum State { Normal, Danger };

	private Gauge hpGauge;
	private TweenPosition shakeCamera;
	private DisplayFrame sideFrame;
	private List<DisplayFrame> displayFrames;
	private HexAlert hexAlert;
	private ElapsedTimeDisplay _timeDisplay;
	private ParticleSystem damageEffect;

	/// <summary>
	/// Searched again on each access while none is found, then cached; AlertMode and NormalMode
	/// skip it when it is absent.
	/// </summary>
	private ElapsedTimeDisplay timeDisplay { get { return _timeDisplay ?? (_timeDisplay = FindObjectOfType<ElapsedTimeDisplay>()); } }

	private GameStatus status;
	private State state;

	private void Awake() {

		hpGauge = GameObject.Find("HpGauge").GetComponent<Gauge>();
		shakeCamera = GameObject.Find("UICamera").GetComponent<TweenPosition>();
		sideFrame = GameObject.Find("SideFrames").GetComponent<DisplayFrame>();
		displayFrames = new List<DisplayFrame>(FindObjectsOfType<DisplayFrame>());
		// The side frame has its own flash on damage, so it is removed from the frames that
		// AlertMode and NormalMode switch.
		displayFrames.Remove(sideFrame);
		status = SingletonMonoBehaviour<BattleSerializeData>.Instance.status;
		damageEffect = GameObject.Find("PlayerDamageEffect").GetComponent<ParticleSystem>();
		hexAlert = FindObjectOfType<HexAlert>();
		state = State.Normal;
	}

    public void SetHp(int hp) {
		status.InitHp(hp);
		hpGauge.Init(status.playerHp, status.playerMaxHp);
    }

    public void Continue() {
		var queue = FindObjectOfType<LinkQueue>();
		var container = PieceContainer.Instance;

		container.Reset();
		queue.AddLink();
		status.ResetHp();
		hpGauge.Increase(status.playerMaxHp);
		UpdateState();
		sideFrame.NormalFrame();
		SingletonMonoBehaviour<DeckController>.Instance.ResetAbnormalCondition();
    }

    public void IncreaseHp(int value) {
		// Healing is ignored only when HP is negative; at exactly zero it still applies.
		if (status.playerHp < 0) return;
        status.SetHp(status.playerHp + value);
		UpdateState();
		ResetFrame();
		hpGauge.Increase(value);
    }

    public void DecreaseHp(int value) {
		// Damage stops once HP is at or below zero, so the defeat handling below runs once per
		// fall.
		if (status.playerHp <= 0) return;
		SingletonMonoBehaviour<EventNotifier>.Instance.Damage();
		var deckDef = SingletonMonoBehaviour<DeckController>.Instance.GetDeckDef();
		// Damage is value minus a quarter of deck defence, floored at 0, plus a truncated random
		// 1/16 to 1/8 of value. Example: value 800 with defence 1200 gives 800 - 300 = 500, plus
		// 50 to 100, so 550 to 600.
		var defence = deckDef / 4;
		var reduced = Mathf.Max(0, value - defence);
		var extra = (int)UnityEngine.Random.Range(value / 16f, value / 8f);
		var damage = reduced + extra;
        status.SetHp(status.playerHp - damage);
		UpdateState();
		ShakeCamera();
		damageEffect.Play();
		hpGauge.Decrease(damage);
		ChangeColor();
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se029");
		if (status.playerHp <= 0) {
			var queue = FindObjectOfType<LinkQueue>();
			queue.Clear();

			if (PlayerStatus.IsInTutorial()) {
				StartCoroutine(TutorialContinue());
			} else {
				SingletonMonoBehaviour<OverlayController>.Instance.continuePanel.Show();
			}
		}
    }

	/// <summary>
	/// The puzzle is paused while the message plays, resumed, and then continued as if the player
	/// had chosen to.
	/// </summary>
	private IEnumerator TutorialContinue() {
		var window = SingletonMonoBehaviour<MessageWindowNode>.Instance.GetWindow();
		var controller = FindObjectOfType<PuzzleController>();

		window.SetText("諦めないでシンジ君！\nあなたならまだやれるわ！");
		controller.Pause();
		yield return StartCoroutine(window.StartMessage());
		controller.Resume();
		this.Continue();
		yield break;
	}

	private void UpdateState() {

		var rate = status.GetHpRate();
		hexAlert.SetHpRate(rate);

		// Below half HP means danger; exactly 0.5 counts as normal. Only the danger branch sets
		// the side frame, and in the normal branch ResetFrame restores it.
		if (rate < 0.5f) {
			state = State.Danger;
			sideFrame.AlertFrame();
			AlertMode();
		} else {
			state = State.Normal;
			NormalMode();
		}
	}

	private void AlertMode() {
		foreach(var frame in displayFrames) { frame.AlertFrame(); }
		if (timeDisplay != null) {
			timeDisplay.AlertColor();
		}
	}

	private void NormalMode() {
		foreach(var frame in displayFrames) { frame.NormalFrame(); }
		if (timeDisplay != null) {
			timeDisplay.NormalColor();
		}
	}


	private void ChangeColor() {
		// The side frame turns to alert now, and ResetFrame returns it to normal 0.3 seconds later
		// only if the state is still Normal.
		Invoke("ResetFrame", 0.3f);
		sideFrame.AlertFrame();
	}

	private void ResetFrame() {
		if (state == State.Normal) sideFrame.NormalFrame();
	}

    private void ShakeCamera() {
		shakeCamera.PlayForward();
		Invoke("StopShake", 0.5f);
    }

	/// <summary>
	/// After 0.5 seconds the shake tween is disabled and rewound to its beginning.
	/// </summary>
	private void StopShake() {
		shakeCamera.enabled = false;
		shakeCamera.ResetToBeginning();
	}

}
}
