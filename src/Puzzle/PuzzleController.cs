/*
 * Runs a battle scene. It sets the background from the mission, waits for master data, loads the
 * waves into the phase sequence, and turns each finished link of pieces into damage, skill effects
 * and shots. Pausing goes through a LockManager that has this controller as its handler; Lock
 * pauses the phase sequence and hides the board, and Unlock does the reverse.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle {
public class PuzzleController : MonoBehaviour, LockManager.Handler {

	private PhaseSequence phaseSeq;
	private LockManager lockManager;

	void Awake () {
		phaseSeq = FindObjectOfType<PhaseSequence>();
		lockManager = GetComponent<LockManager>();
		lockManager.SetHandler(this);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm("battle2");
	}

	private IEnumerator Start() {
		var runtimeData = SingletonMonoBehaviour<BattleSerializeData>.Instance;
		var mission = JsonDataCollection<Master.Mission>.Find(runtimeData.stage.missionId);
		// The background number is padded to two digits, e.g. 3 gives battlebg03.
		var textureName = string.Format("battlebg{0:00}", mission.background);
		var tex = SingletonMonoBehaviour<AssetBundleResource>.Instance.Load<Texture>(textureName);
		SingletonMonoBehaviour<BackgroundPanel>.Instance.SetTexture(tex);

		// Waves are loaded only after master data has finished initialising.
		yield return StartCoroutine(SingletonMonoBehaviour<Master.MasterInitializer>.Instance.WaitForInit());
		LoadGame();
	}

	public void LoadGame() {
		var runtimeData = SingletonMonoBehaviour<BattleSerializeData>.Instance;
		if (PlayerStatus.IsInTutorial()) {
			var pauseButton = GameObject.FindObjectOfType<PauseButton>();
			pauseButton.gameObject.SetActive(false);
		}
		phaseSeq.LoadWaves(runtimeData.mission.waveList);
	}

	/// <summary>
	/// pieces must hold at least one piece, since its head decides the rule. A special head uses
	/// the deck type strongest against the current target; otherwise auto skills fire and the
	/// head's type is used. Damage is set on every piece before targets are assigned, then pieces
	/// are marked and shot 0.05 seconds apart and all released at the end.
	/// </summary>
	public IEnumerator ProcLink(IList<Piece> pieces) {

		SingletonMonoBehaviour<SynchroController>.Instance.UpdateSp(pieces.Count);
		
		var current = phaseSeq.Peek();
		if (current == null) { 
			Debug.LogError("Phase Sequence is empty");
			yield break;
		}

		var deck = SingletonMonoBehaviour<DeckController>.Instance;

		var head = pieces[0];
		if (head.IsSpecial()) {
			CalcSpecialPieceDamage(pieces);
		} else {
			deck.ActivateAutoSkill(pieces);
			CalcNormalPieceDamage(pieces, head.type);
		}

        current.AssignTargets(pieces);

		SingletonMonoBehaviour<SkillParamManager>.Instance.member.Reset();

		foreach (var p in pieces) {
			p.Mark();
			yield return new WaitForSeconds(0.05f);
			p.Shot();
        }

		foreach (var p in pieces) p.Release(0.3f);
		
		yield break;
	}

	private void CalcSpecialPieceDamage(IList<Piece> pieces) {
		var current = phaseSeq.Peek();
		if (current == null) return;

		var target = current.GetCurrentTarget();
		if (target == null) return;

		// Heal is left out, and each attack is doubled against the target's weak type and halved
		// against its resist type. Example: attacks of 100 and 150 where the first type is weak
		// give 200 and 150, so the first type is used; on a tie the first in enumeration order
		// wins.
		var attack = SingletonMonoBehaviour<DeckController>.Instance.GetDeckAttack()
			.Where(p => p.Key != Piece.Type.Heal)
			.ToDictionary(p => p.Key, p => {
				var scale = 1f;
				if (p.Key == target.weakType) {
					scale = 2f;
				} else if (p.Key == target.resistType) {
					scale = 0.5f;
				}
				return p.Value * scale;
			});

		var strongestType = attack.Where(p => p.Value == attack.Values.Max()).FirstOrDefault().Key;
		CalcNormalPieceDamage(pieces, strongestType);
	}

	private void CalcNormalPieceDamage(IList<Piece> pieces, Piece.Type type) {

		var deckAttack = SingletonMonoBehaviour<DeckController>.Instance.GetDeckAttack();
		// If the deck has no attack for this type, no piece's Damage is changed.
		if (!deckAttack.ContainsKey(type)) return;

		var param = SingletonMonoBehaviour<SkillParamManager>.Instance;
		for (var i = 0; i < pieces.Count; i++) {
			var p = pieces[i];
			p.SetShotType(type);
			var attack = (int)(deckAttack[type] * param.GetSkillAttackScale(type));
			// The first two pieces deal half the attack, and from the third on a bonus of 5% times
			// (i-1)^1.2 is added. Example: attack 1000 gives 500, 500, 525 at i=2 and about 557 at
			// i=3; every piece deals at least 1.
			var damage = (int)(i <= 1 ? attack / 2.0f : attack / 2.0f * (1 + 0.05f * Mathf.Pow(i - 1, 1.2f)));
			p.Damage = Mathf.Max(damage, 1);
		}
	}

	public void Lock() {
		phaseSeq.Pause();
		SingletonMonoBehaviour<PieceContainer>.Instance.Hide();
	}

	public void Unlock() {
		phaseSeq.Resume();
		SingletonMonoBehaviour<PieceContainer>.Instance.Show();
	}

	public void Pause() { lockManager.Lock(); }
	public void Resume() { lockManager.Unlock(); }
}
}
