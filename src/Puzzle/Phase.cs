/*
 * Runs one battle wave: it holds that wave's enemies and moves through the states Inactive,
 * Active, Empty and Finish. PhaseSequence adds the component and calls Load; Show then spawns the
 * enemies paused, and Enable shows the piece board and resumes them. While Active, touches pick a
 * target enemy, and AssignTargets gives living enemies to the pieces being fired. Each frame
 * Update checks two things: once every enemy's Hp is at or below zero, the board is hidden and the
 * timer paused; once every enemy also reports Dead, PhaseSequence.Forward is started to move to
 * the next wave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Puzzle
{
	public class Phase : InputController
	{
		/// <summary>
		/// Only Enable leaves Inactive, and Update checks Empty before Finish, so a wave whose
		/// enemies are already all dead can reach Finish in the same frame.
		/// </summary>
		public enum State
		{
			Inactive, Active, Empty, Finish,
		}
			
		// 敵一覧
		private IList<Enemy> enemies;
		/// <summary> ターゲティングされている敵 </summary>
		private Enemy targetedEnemy;
		/// <summary> 最終フェーズかどうか </summary>
		public bool IsLastPhase { get; set; }

		// 下記はインプットフェーズ時のみ使用
		private PieceContainer container;
		/// <summary>
		/// Both are singletons read in Awake, and the Target marker is found in the scene there.
		/// </summary>
		private PhaseSequence sequence;
		private Target target;

		public State state { get; private set; }
		public Response.Wave wave { get; private set; }

		public long waveId
		{
			// Returns -1 until Load has been given a wave.
			get { return wave != null ? wave.waveId : -1; }
		}

		/// <summary>
		/// Awake runs inside AddComponent, before Load, so the list exists before Show fills it.
		/// </summary>
		private void Awake()
		{
			enemies = new List<Enemy> ();
			targetedEnemy = null;

			state = State.Inactive;

			target = FindObjectOfType<Target>();

			sequence = PhaseSequence.Instance;
			container = PieceContainer.Instance;
		}

		/// <summary> 指定したウェーブで、各種パラメータを初期化します </summary>
		public void Load(Response.Wave wave)
		{
			this.wave = wave;
		}

		private void OnDestroy()
		{
			// The Where filter skips enemies that Unity has already destroyed, because those
			// compare equal to null.
			foreach (var enemy in enemies.Where(e => e != null))
			{
				Destroy(enemy.gameObject);
			}
		}

		private void Update()
		{
			if (state == State.Active && TouchBegan())
			{
				OnTouch();
			}

			CheckTransitionToEmpty();
			CheckTransitionToFinish();
		}

		/// <summary> フェーズタッチ時の処理 </summary>
		private void OnTouch()
		{
			// With fewer than two living enemies nothing happens, because GetCurrentTarget already
			// falls back to the one that is left.
			if (GetEnemies().Count(e => e.Hp > 0) < 2) { return; }
			var touchPos = Input.mousePosition;
			var ray = Camera.main.ScreenPointToRay(touchPos);
			// RaycastAll returns every collider on the ray. Each one goes to SelectTarget, which
			// returns false for anything that is not a living enemy of this phase.
			var hits = Physics.RaycastAll(ray);

			foreach (var hit in hits)
			{
				var obj = hit.collider.gameObject;
				var enemy = obj.GetComponentInParent<Enemy>();
				if (obj == null) { continue; }
				SelectTarget(enemy);
			}
		}

		/// <summary> インプットフェーズから待機フェーズに移行する </summary>
		private void CheckTransitionToEmpty()
		{
			// The test is Hp, not Dead, so input stops as soon as the last enemy's Hp drops, even
			// while its death is still playing out.
			if (state != State.Active || enemies.Any(e => e.Hp > 0)) { return; }
			state = State.Empty;
			var link = FindObjectOfType<LinkQueue>();
			// Drops the last queued link, hides the pieces and pauses the timer; Forward resumes
			// the timer for the next phase.
			link.CancelLast();
			container.Hide();
			GameTimer.Instance.Pause();

			// The last phase skips the clear banner because ResultTransition follows it.
			if (!IsLastPhase) { WaveClearDisplay.Instance.Play(); }
		}

		/// <summary> 戦闘終了フェーズに移行する </summary>
		private void CheckTransitionToFinish()
		{
			if (state != State.Empty || enemies.Any(e => !e.Dead)) { return; }
			// Finish is set before the coroutine starts, so later frames fail the Empty check and
			// Forward runs only once per phase.
			state = State.Finish;
			StartCoroutine(sequence.Forward());
		}

		/// <summary>
		/// If the named prefab cannot be loaded, the Shito4 prefab is used. Each enemy is parented
		/// here and turned by atan2(x, z) in degrees (an enemy at x=1, z=1 turns 45°). The phase is
		/// then moved to the offset and its enemies paused until Enable.
		/// </summary>
		public void Show(Vector3? offset = null)
		{
			foreach (var party in wave.enemies)
			{
				var master = party.master.enemyMaster;
				var prefab = Resources.Load<GameObject>("Prefabs/Enemy/" + master.prefabName);
				var obj = Instantiate(prefab ?? Resources.Load<GameObject>("Prefabs/Enemy/Shito4")) as GameObject;
				obj.transform.parent = gameObject.transform;
				var enemyComp = obj.GetComponent<Enemy> ();
				// A non-empty colorTexture replaces the main texture on every renderer of the
				// enemy.
				if (master.colorTexture != string.Empty) {
					var tex = Resources.Load<Texture> (master.colorTexture);
					foreach (var r in enemyComp.GetRenderer ()) {
						r.material.mainTexture = tex;
					}
				}
				enemyComp.Init(this, party);
				obj.transform.Rotate(Vector3.up * Mathf.Rad2Deg * Mathf.Atan2(obj.transform.position.x, obj.transform.position.z));
				enemies.Add(enemyComp);
			}

			transform.position = offset.HasValue ? offset.Value : Vector3.zero;

			PauseEnemies();
		}

		public void Enable()
		{
			// Repeated calls are ignored, so the block weight and the board are set only once per
			// phase.
			if (state != State.Inactive) { return; }

			container.blockWeight = wave.master.waveBlock;
			container.Show();

			ResumeEnemies();

			state = State.Active;
		}

		/// <summary> 駒の攻撃対象を指定する </summary>
		public void AssignTargets(IList<Piece> pieces)
		{
			// Pieces that are null or have no Damage are skipped. With the leader's entire-attack
			// skill, each piece targets every living enemy. Otherwise each piece gets
			// GetCurrentTarget; if that returns null, the previous piece's target is kept, and the
			// piece is skipped unless that enemy still has Hp above zero.
			if (state != State.Active) { return; }
			Enemy lastTarget = null;
			foreach (var piece in pieces.Where(p => p != null && p.Damage > 0))
			{
				// 全体攻撃スキルの場合は、生きている敵全てを攻撃対象にする
				if (SkillParamManager.Instance.leader.isEntireAttack)
				{
					foreach (var enemy in enemies.Where(e => e.Hp > 0))
					{
						piece.AssignTarget(enemy);
					}
				}
				else
				{
					lastTarget = GetCurrentTarget() ?? lastTarget;
					if (lastTarget == null || lastTarget.Hp <= 0) { continue; }
					piece.AssignTarget(lastTarget);
				}
			}
		}

		/// <summary> 指定された敵キャラをターゲットに選択する </summary>
		public bool SelectTarget(Enemy enemy)
		{
			// Selecting the enemy that is already targeted clears the target; either way true is
			// returned. False means the phase is not Active, or the enemy is not a living enemy of
			// this phase.
			if (state != State.Active) { return false; }
			if (enemies.Contains(enemy) && enemy.Hp > 0)
			{
				// ターゲットが既に選択されている敵と同じならターゲット解除する
				if(targetedEnemy == enemy)
				{
					targetedEnemy = null; target.UnsetEnemy();
				}else
				{
					targetedEnemy = enemy; target.SetEnemy( enemy );
				}
				return true;
			}
			return false;
		}

		/// <summary> 駒の現在のターゲットを取得する </summary>
		public Enemy GetCurrentTarget()
		{
			// The chosen target wins while it has Hp above zero; otherwise the first living enemy
			// in spawn order is used, and null means none is left.
			if (state != State.Active) { return null; }
			// 意図的に選択したキャラがいる場合はそちらを優先する
			// いない場合は適当な生きている敵を選択する
			if (targetedEnemy != null && targetedEnemy.Hp > 0) { return targetedEnemy; }
			foreach (var enemy in enemies)
			{
				if (enemy.Hp > 0) { return enemy; }
			}
			return null;
		}

		public IEnumerable<Enemy> GetEnemies()
		{
			return enemies.Where(e => e != null);
		}

		#region Pause/Resume

		public void PauseEnemies()
		{
			foreach (var e in enemies)
			{
				e.Pause();
			}
		}

		public void ResumeEnemies()
		{
			foreach (var e in enemies)
			{
				e.Resume();
			}
		}
		#endregion

		#region Continue

		/// <summary> 指定フェーズがクリアして終了か判定する </summary>
		/// <returns><c>true</c> if the stage is cleared, <c>false</c> otherwise.</returns>
		public bool IsClearStage()
		{
			// True only for the last phase once no enemy is targetable.
			return IsLastPhase && enemies.All(e => !e.IsTargetable());
		}

		/// <summary> コンティニュー時に敵の状態をリセットする。 </summary>
		public void ContinueReset()
		{
			// Resets every enemy, including dead ones, for a continue.
			foreach (var e in enemies) { e.Reset(); }
		}
		#endregion
	}
}
