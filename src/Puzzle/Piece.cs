/*
 * A board piece holds its grid Point, its Type and its Damage, and passes type-specific work to a
 * PieceBehaviour that SetType picks. Select and Cancel attach or release a pooled selection effect
 * and shrink or restore the collider to match. Move tweens the piece to its point; OnMoved then
 * either lights up the chain reachable from it or darkens it, depending on the board lock and the
 * current link. GetSelectablePieces finds the chain by breadth-first search over adjacent pieces
 * of the same type. Firing goes through AssignTarget and Shot, which break adjacent obstacles, and
 * pieces go back to the WidgetPool through Release.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Puzzle
{
	[RequireComponent(typeof(UISprite))]
	public class Piece : MonoBehaviour
	{
		/// <summary>
		/// Values 1 to 3 are the colour pieces that NormalPiece handles; the others map to their
		/// own behaviours in SetType.
		/// </summary>
		public enum Type
		{
			// カラー駒の属性は1~3
			Purple = 1,
			Orange = 2,
			Red = 3,

			Heal = 4,
			Obstacle = 5,
			Hex = 7,
			Cross = 8,
			Black = 10
		}

		[SerializeField] public GameObject attackPrefab;
		[SerializeField] public GameObject healPrefab;
		[SerializeField] public UISprite pieceSprite;
		[SerializeField] public UISprite iconSprite;
		public Point point { get; set; }
		public Type type { get; private set; }
		private PieceBehaviour behaviour;
		public int Damage;
		private UIRootScale scaler;

		private PieceContainer container;
		public PieceElement element;
		private BoxCollider boxCollider;
		private GameObject selectPrefab;
		private SelectEffect selectEffect;
		public Camera effectCamera { get; private set; }

		private bool isMoving;
		private LinkQueue queue;

		private void Awake()
		{
			scaler = FindObjectOfType<UIRootScale>();
			queue = FindObjectOfType<LinkQueue>();
			effectCamera = GameObject.Find("EffectCamera").GetComponent<Camera>();
			element = GetComponent<PieceElement>();
			boxCollider = GetComponent<BoxCollider>();

			isMoving = false;
		}

		/// <summary>
		/// Runs each time the pool re-enables the piece, so Damage starts at 0 and the sprite and
		/// collider are back on.
		/// </summary>
		private void OnEnable()
		{
			pieceSprite.enabled = true;
			boxCollider.enabled = true;
			Damage = 0;
		}

		private void OnDisable()
		{
			iconSprite.enabled = false;
			Cancel();
		}

		/// <summary> ピースの位置と種類の初期化を行う </summary>
		public void Init(PieceContainer container, Point init, Type type)
		{
			this.container = container;
			transform.localPosition = PieceContainer.PointToPosition(init);
			SetType(type);
		}

		/// <summary> ピースの種類を変更する処理を呼ぶ。 </summary>
		public void SetType(Type type)
		{
			// A piece that stops being an Obstacle plays the break effect. Black has no case and
			// keeps its current behaviour, while Obstacle wraps the previous behaviour so that its
			// Shot can still fire through it.
			if (this.type == Type.Obstacle) { element.BreakPiece(); }

			switch (type)
			{
				case Type.Purple:
				case Type.Orange:
				case Type.Red:
					behaviour = new NormalPiece(); break;
				case Type.Heal:
					behaviour = new HealPiece(); break;
				case Type.Hex:
					behaviour = new HexPiece(); break;
				case Type.Cross:
					behaviour = new CrossPiece(); break;
				case Type.Obstacle:
					behaviour = new ObstaclePiece(behaviour); break;
			}
			// The type is stored before Init because NormalPiece.Init reads p.type for the sprite
			// and shot type.
			this.type = type;
			behaviour.Init(this);
		}

		/// <summary> スロット効果により向かう方向を変更する </summary>
		public void SetShotType(Type type)
		{
			behaviour.SetShotType(type);
		}

		#region wrapping SelectEffect

		/// <summary> 本体または動作で指定されたエフェクトの生成を行う </summary>
		public void Select(GameObject selectPrefab)
		{
			// If the same prefab's effect is already attached, it is restarted rather than
			// replaced. A new effect shrinks the collider to 70×70, and Cancel restores 100×100.
			if (selectEffect != null && this.selectPrefab == selectPrefab)
			{
				selectEffect.Reset();
			}
			else
			{
				Cancel();

				var widget = WidgetPool.Instance.GetWidget(selectPrefab, container.gameObject);
                widget.transform.localPosition = gameObject.transform.localPosition;

				selectEffect = widget.GetComponent<SelectEffect>();
				SetColliderSize(new Vector3(70f, 70f));
				this.selectPrefab = selectPrefab;
			}
		}

		/// <summary> 駒に付着したエフェクトを停止させる </summary>
		public void Cancel()
		{
			if (selectEffect != null)
			{
				WidgetPool.Instance.ReleaseWidget(selectEffect.gameObject, 0);
				selectEffect = null;
                selectPrefab = null;
			}

			SetColliderSize(new Vector3(100f, 100f));
		}
		#endregion

		public void RemoveFromContainer()
		{
			container.RemovePiece(this);
			boxCollider.enabled = false;
		}

		/// <summary> 駒を表示させる状態にする </summary>
		public void Show()
		{
			// Ignored while a move tween runs; OnMoved clears isMoving and decides how the piece
			// looks.
			if (isMoving) { return; }
			collider.enabled = true;
			pieceSprite.color = Color.white;
			SetColliderSize(new Vector3(100f, 100f));
		}

		/// <summary> 駒を暗くして触れない状態にする </summary>
		public void Darken()
		{
			collider.enabled = false;
			pieceSprite.color = Color.gray;
		}

		/// <summary> ピースの色を変えるエフェクトを再生 </summary>
		public void PlayChangeEffect()
		{
			element.ChangeEffect();
		}

		/// <summary> 当たり判定の大きさを変更する </summary>
		public void SetColliderSize(Vector3 size)
		{
			boxCollider.size = size;
		}

		#region Moving

		/// <summary> 駒を移動させる </summary>
		public void Move()
		{
			// The piece is half transparent and cannot be touched during the 0.3 s local tween to
			// its current point, and iTween calls OnMoved by name when it finishes.
			var lightColor = Color.white;
			lightColor.a = 0.5f;
			pieceSprite.color = lightColor;
			collider.enabled = false;
			isMoving = true;
			var position = PieceContainer.PointToPosition(point);
			iTween.MoveTo(gameObject, iTween.Hash("x", position.x, "y", position.y, "time", 0.3f, "islocal", true,
				"oncompletetarget", gameObject, "oncomplete", "OnMoved"));
		}

		/// <summary> 駒の移動後に行う処理 </summary>
		public void OnMoved()
		{
			// オブジェクトが破棄済みなら何もしない
			if (gameObject == null) { return; }
			isMoving = false;
			// With no current link the piece is darkened. If the board is unlocked, or this
			// piece's reachable chain shares a piece with the current link, the chain is lit up;
			// otherwise the piece is darkened.
			var isLocked = container.IsLocked();
			var link = queue.GetCurrentLink();
			if (link == null)
			{
				Darken();
				return;
			}
			var linkPieces = link.ToList();
			if (!isLocked || (link != null && link.Count != 0 && GetSelectablePieces().Any(p => linkPieces.Contains(p))))
			{
				ShowSelectablePieces();
				return;
			}
			Darken();
		}
		#endregion

		#region Chain

		/// <summary> チェインの判定に使う </summary>
		public bool IsLinkable(Piece piece)
		{
			// Only the other piece is tested for being special or an obstacle; it must also be
			// adjacent and of the same type.
			return !piece.IsSpecial() && !piece.IsObstacle() && piece.point.Adjoined(point) && piece.type == type;
		}

		/// <summary> 隣接するチェイン可能な駒を取得する </summary>
		public IEnumerable<Piece> GetLinkablePieces()
		{
			return GetAdjoinedPieces().Where(IsLinkable);
		}
		#endregion

		#region Destroy

		/// <summary> ピースの見た目を変更して破裂エフェクトを再生 </summary>
		public void Mark()
		{
			// The burst plays on the attached selection effect if there is one, and on the element
			// otherwise.
			pieceSprite.spriteName = "battle_panel_black";
			if (selectEffect == null)
			{
				element.Burst();
			}
			else
			{
				selectEffect.Burst();
			}
		}

		/// <summary> ピースが破裂後に呼ばれる処理 </summary>
		public void Clean()
		{
			Cancel();
			Release();
		}

		/// <summary> 障害物ピースを破壊する </summary>
		public void Break()
		{
			// Removed from the container before being returned to the pool, so later neighbour
			// lookups no longer find it.
			element.BreakPiece();
			container.RemovePiece(this);
			Release();
		}
		#endregion

		#region Timeline

		/// <summary> ピースをオブジェクトプールに戻す。破壊時に呼ばれているので、破壊処理をここで呼ばないように。 </summary>
		public void Release(float sec = 0f)
		{
			SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(gameObject, sec);
		}

		/// <summary> ターゲットリストに駒の情報を登録する </summary>
		public virtual void AssignTarget(Enemy enemy)
		{
			behaviour.AssignTarget(enemy, Damage);
		}

		/// <summary> 射程判定処理 </summary>
		public virtual void Shot()
		{
			// Adjacent obstacles are broken before this piece's behaviour fires.
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se020");
			// 隣接する障害物ピースを破壊する
			var obstacles = GetAdjoinedPieces().Where(p => p.IsObstacle());
			foreach (var o in obstacles)
			{
				o.Break();
			}
			behaviour.Shot(this);
		}
		#endregion

		public Vector3 ConvertWorldPosition()
		{
			// The parent's local position is added to the piece's own, and the sum is converted to
			// world space for the effect camera.
			return this.scaler.UIToWorldPosition(effectCamera, transform.localPosition + transform.parent.localPosition);
		}

		#region 周囲の駒取得

		/// <summary> 隣り合っているピースのリストを取得する </summary>
		public IEnumerable<Piece> GetAdjoinedPieces()
		{
			// Neighbour points that hold no piece give null and are dropped.
			return point.AdjoinedPoints().Select(ap => container.GetPiece(ap)).Where(p => p != null);
		}

		/// <summary> 一回にチェインを行えるピースを取得する </summary>
		public IEnumerable<Piece> GetSelectablePieces()
		{
			// A breadth-first search that yields lazily, starting with this piece. A piece is
			// queued only if it is neither finished nor already waiting, so each one is yielded
			// once. For example, three purple pieces in a row A-B-C, searched from A, yield A, B,
			// C.
			var candidates = new Queue<Piece>();
			var finished = new List<Piece>();
			candidates.Enqueue(this);
			while (candidates.Count > 0)
			{
				var current = candidates.Dequeue();
				foreach (var piece in current.GetLinkablePieces())
				{
					if (finished.Contains(piece) || candidates.Contains(piece)) { continue; }
					candidates.Enqueue(piece);
				}
				finished.Add(current);
				yield return current;
			}
		}

		/// <summary> チェイン可能なピースをすべて選択状態にする </summary>
		public void ShowSelectablePieces()
		{
			// Each reachable piece is lit and its collider restored to full size.
			var size = new Vector3(100f, 100f);
			foreach (var p in GetSelectablePieces())
			{
				p.Show();
				p.SetColliderSize(size);
			}
		}

		public IList<Piece> Chain()
		{
			return behaviour.Chain(this);
		}

		/// <summary> 特殊駒かどうか判定する。 </summary>
		public bool IsSpecial()
		{
			return behaviour.IsSpecial();
		}

		/// <summary> 障害物か判定する </summary>
		public bool IsObstacle()
		{
			return behaviour.IsObstacle();
		}
		#endregion
	}
}
