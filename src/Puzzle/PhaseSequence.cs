/*
 * Keeps a queue of Phase objects, one per wave, and the head of the queue is the current phase.
 * LoadWaves builds them with Add, marks the last one, records the wave count and spawns the first
 * pieces; StartSequence then shows the first phase. When a phase reaches Finish it runs Forward,
 * which dequeues that phase and plays a transition chosen by how many phases remain. Forward then
 * enables the next phase, resumes the timer and destroys the finished phase one second later.
 * Pause and Resume act on the head phase's enemies.
 */
using System.Linq;
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Puzzle
{
	public class PhaseSequence : SingletonMonoBehaviour<PhaseSequence>
	{
		private enum State
		{
			Forward,
			InPhase
		}
		/// <summary> ゲーム開始時のウェーブ数。 </summary>
		public int MaxWaveCount { get; private set; }

		/// <summary> クリアしたウェーブ数。 </summary>
		public int ClearWaveCount
		{
			// For example, with 5 waves loaded and 2 phases dequeued, 3 remain, so this returns 2.
			get { return MaxWaveCount - phases.Count; }
		}

		[SerializeField] private GameObject ResultPanelPrefab;

		private Queue<Phase> phases = new Queue<Phase>();
		private WaveDisplayPanel waveDisplay;
		private BackgroundPanel bgPanel;
		private MessageWindow message;
		/// <summary>
		/// A normal phase is shown this far along x and slides to 0 during the transition.
		/// </summary>
		[SerializeField] private float X_OFFSET = -50f;
		private float TRANSITION_DURATION = 0.2f;
		[SerializeField] private GameObject wavePanel;
		/// <summary>
		/// Indexed by cleared-wave count: NormalTransition moves from entry count-1 to entry count.
		/// </summary>
		[SerializeField] private Rect[] bgRects;

		private State state;

		/// <summary> 先頭のフェーズを初期化なしで得る。 </summary>
		public Phase Peek()
		{
			// Returns null on an empty queue instead of throwing, as Queue.Peek would.
			return phases.Count > 0 ? phases.Peek() : null;
		}

		private void Awake()
		{
			state = State.InPhase;
			waveDisplay = FindObjectOfType<WaveDisplayPanel>();
			bgPanel = FindObjectOfType<BackgroundPanel>();
			message = FindObjectOfType<MessageWindow>();
		}

		/// <summary>
		/// Phaseオブジェクトを作成しキューに登録 (敵オブジェクトはここでは生成しない)
		/// </summary>
		/// <param name="waves"></param>
		public void LoadWaves(IList<Response.Wave> waves)
		{
			// The first wave's block weight is set before SpawnPieces so the opening pieces use
			// it. First and Last throw on an empty list, so at least one wave is required.
			var pieceContainer = PieceContainer.Instance;
			pieceContainer.blockWeight = waves.First().master.waveBlock;
			foreach (var wave in waves)
			{
				Add(wave);
			}

			var phase = phases.Last();
			phase.IsLastPhase = true;

			MaxWaveCount = phases.Count;
			waveDisplay.InitWaves(phases.Count);

			// 一番最初のフェーズの駒生成処理.ここでテキストが表示
			EventNotifier.Instance.Ready();

			pieceContainer.SpawnPieces();
		}

		/// <summary> 指定したウェーブでPhaseオブジェクトを作成する </summary>
		public void Add(Response.Wave wave)
		{
			// Phases are named Phase1, Phase2 and so on by queue position, and are parented under
			// this object.
			var phaseObj = new GameObject("Phase" + (phases.Count + 1));
			phaseObj.transform.parent = this.transform;
			var phase = phaseObj.AddComponent<Phase>();
			phase.Load(wave);
			phases.Enqueue(phase);
		}

		public void StartSequence()
		{
			// Only shows the head phase's enemies, paused; this method does not call Enable.
			Peek().Show();
		}

		/// <summary> 次のフェーズに進む </summary>
		public IEnumerator Forward()
		{
			if (state != State.InPhase && phases.Count <= 0) { yield break; }

			state = State.Forward;

			// Dequeued before the switch, so the count is the number of waves left: 0 goes to
			// results, 1 means the next wave is the last (boss), and anything more is a normal
			// wave.
			var finishedPhase = phases.Dequeue();

			// 次ウェーブ表示タイプ
			switch (phases.Count)
			{
				case 0:
					// 最終フェーズ終了
					yield return StartCoroutine(ResultTransition());
					break;
				case 1:
					// ボスフェーズ開始
					yield return StartCoroutine(BossPhaseTransition());
					break;
				default:
					// 通常フェーズ開始
					yield return StartCoroutine(NormalTransition());
					break;
			}

			// After the final wave nothing is enabled and the timer stays paused.
			if (phases.Count > 0)
			{
				var phase = phases.Peek();
				phase.Enable();
				// タイマー再開
				GameTimer.Instance.Resume();
			}

			Destroy(finishedPhase.gameObject, 1f);

			state = State.InPhase;
		}

		/// <summary> フェーズに合ったメッセージの表示を行う。 </summary>
		public IEnumerator ShowWaveMessage()
		{
			if (phases.Count == 0) { yield break; }
			var phase = phases.Peek();
			// One message is picked at random from the group set on the next wave's master data;
			// an empty group shows nothing.
			var messages = Master.WaveMessage.GetMessageGroup(phase.wave.master.waveMessageGroupNo);
			if (messages.Count == 0) { yield break; }
			var messageText = messages[UnityEngine.Random.Range(0, messages.Count)].message;
			message.SetText(messageText);
			yield return StartCoroutine(message.StartMessage());
		}

		/// <summary> 通常フェーズへの遷移演出を行う。 </summary>
		private IEnumerator NormalTransition()
		{
			var phase = phases.Peek();
			var phaseTrans = phase.gameObject.transform;

			var offset = Vector3.zero;
			// Read after the dequeue. For example, with 4 waves, the first Forward leaves 3, so
			// the count is 1 and the background moves from bgRects[0] to bgRects[1] over
			// TRANSITION_DURATION seconds, while the phase slides from X_OFFSET to 0.
			var waveCount = ClearWaveCount;
			var rect = bgPanel.GetUVRect();
			var curRect = bgRects[waveCount - 1];
			var nextRect = bgRects[waveCount];
			phase.Show(new Vector3(X_OFFSET, 0, 0));

			waveDisplay.NextWave();
			bgPanel.MoveShadow();

			var elapsed = 0f;
			while (elapsed < TRANSITION_DURATION)
			{
				rect.x = Mathf.Lerp(curRect.x, nextRect.x, elapsed / TRANSITION_DURATION);
				rect.y = Mathf.Lerp(curRect.y, nextRect.y, elapsed / TRANSITION_DURATION);
				offset.x = Mathf.Lerp(X_OFFSET, 0, elapsed / TRANSITION_DURATION);
				UpdateRectAndPosition(phaseTrans, rect, offset);
				yield return null;
				elapsed += Time.deltaTime;
			}

			// The last frame's fraction stays under 1, so the end rect and position are set explicitly.
			rect.x = nextRect.x;
			rect.y = nextRect.y;
			offset.x = 0;
			UpdateRectAndPosition(phaseTrans, rect, offset);

			yield return StartCoroutine(ShowWaveMessage());
		}

		private void UpdateRectAndPosition(Transform trans, Rect r, Vector3 p)
		{
			bgPanel.SetUVRect(r);
			trans.position = p;
		}

		/// <summary> 次フェーズがボスフェーズの場合の遷移演出を行う。 </summary>
		private IEnumerator BossPhaseTransition()
		{
			// The boss wave does not slide in. Warnings play first, then a fixed background rect
			// and the enemies appear, then the message, then the warnings are removed and the BGM
			// changes.
			var phase = phases.Peek();
			var tiles = FindObjectOfType<WarningTiles>();

			waveDisplay.NextWave();

			// ボス警告演出
			yield return StartCoroutine(tiles.ShowWarnings());

			bgPanel.SetUVRect(new Rect(0.25f, 0.125f, 0.5f , 0.75f));
			phase.Show();

			yield return StartCoroutine(ShowWaveMessage());

			// ボス警告演出撤去
			yield return StartCoroutine(tiles.HideWarnings());

			AudioManager.Instance.PlayBgm("bousou");
		}

		/// <summary> 最終フェーズ終了後の遷移を行う。 </summary>
		private IEnumerator ResultTransition()
		{
			// The result panel is created under the NGUI root right away, the wave panel, frame
			// and fog are hidden, and the panel is shown after one second.
			var root = GameObject.Find("UI Root");
			var panelObj = NGUITools.AddChild(
				root, ResultPanelPrefab);
			var panel = panelObj.GetComponent<ResultPanel>();
			panel.SetResult();

			wavePanel.SetActive(false);
			var mainPanel = GameObject.Find("FramePanel");
			var fog = GameObject.Find("Fog");
			mainPanel.SetActive(false);
			fog.SetActive(false);

			yield return new WaitForSeconds(1.0f);

			panel.Show();

			AudioManager.Instance.PlayBgm("yokoku30");
		}

		public void Pause()
		{
			// Does nothing once every phase has been dequeued.
			if (phases.Count == 0) { return; }
			phases.Peek().PauseEnemies();
		}

		public void Resume()
		{
			if (phases.Count == 0) { return; }
			phases.Peek().ResumeEnemies();
		}
	}
}
