/*
 * These are the behaviour classes that Piece.SetType plugs into a piece. NormalPiece keeps the
 * piece's shot type and a target list. AssignTarget adds an enemy to that list and applies the
 * damage to it, and Shot later fires one pooled projectile per listed enemy. The obstacle, heal
 * and special subclasses change how a piece is shown, targeted and fired. Hex and Cross add pieces
 * to a chain through Chain. For each piece the calls come in this order: Init, then AssignTarget
 * any number of times, then Shot.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle
{
	public class NormalPiece : PieceBehaviour
	{
		/// <summary>
		/// Starts as the piece's colour; SetShotType can change it for a slot effect.
		/// </summary>
		protected Piece.Type shotType;
		protected IList<Enemy> targets;

		public virtual void Init(Piece p)
		{
			shotType = p.type;
			p.pieceSprite.spriteName = ConstantDict.blockIdToSpriteName[p.type];
			// A new list on each Init, so a piece taken from the pool again does not keep old
			// targets.
			targets = new List<Enemy>();
		}

		public virtual void SetShotType(Piece.Type type)
		{
			shotType = type;
		}

		/// <summary> ターゲットリストに敵を追加し、ダメージを加算する </summary>
		public virtual void AssignTarget(Enemy enemy, int damage)
		{
			targets.Add(enemy);
			// The enemy takes the damage here, at assignment, tagged with the shot type, not when
			// Shot runs.
			enemy.AddDamage(damage, shotType);
		}

		/// <summary> 射程判定 ターゲットごとに弾のオブジェクトを生成して撃つ </summary>
		public virtual void Shot(Piece piece)
		{
			// A piece with no Damage fires nothing, even if it has targets.
			if (piece.Damage <= 0) { return; }

			foreach (var target in targets)
			{
				var position = piece.ConvertWorldPosition();
				var shot = SingletonMonoBehaviour<ObjectPool>.Instance.GetGameObject(piece.attackPrefab, position, Quaternion.identity);
				ShotObject(shot, target);
			}
		}

		/// <summary> TimeLineで撃たれた弾に必要な情報を代入する </summary>
		private void ShotObject(GameObject shotObj, Enemy target)
		{
			// Each projectile gets its target and the shot type, then flies to a point from
			// GetNoisyDamagePosition.
			var attackShotRenderer = shotObj.GetComponent<AttackShotRenderer>();
			attackShotRenderer.Target = target;
			attackShotRenderer.SetType(shotType);
			attackShotRenderer.Shot(target.GetNoisyDamagePosition());
		}

		/// <summary> 特殊駒の効果でチェインに加える駒を返す。通常駒はなし </summary>
		public virtual IList<Piece> Chain(Piece piece)
		{
			return null;
		}

		/// <summary> 派生した具象クラスの判別用 </summary>
		public virtual bool IsSpecial()
		{
			return false;
		}

		/// <summary> 派生した具象クラスの判別用 </summary>
		public virtual bool IsObstacle()
		{
			return false;
		}
	}

	/// <summary> 障害物 ターゲッティング不可　攻撃力0</summary>
	public class ObstaclePiece : NormalPiece
	{
		/// <summary>
		/// The behaviour the piece had before it became an obstacle, or null if it was never
		/// anything else.
		/// </summary>
		private PieceBehaviour behaviour;

		public ObstaclePiece(PieceBehaviour behaviour)
		{
			this.behaviour = behaviour;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se047");
		}

		public override void Init(Piece p)
		{
			p.pieceSprite.spriteName = ConstantDict.blockIdToSpriteName[Piece.Type.Black];
			p.iconSprite.enabled = false;
			p.element.PlayObstacleEffect();
			// shotType is not set here, because obstacles never fire at targets themselves.
			targets = new List<Enemy>();
		}

		public override void AssignTarget(Enemy enemy, int damage)
		{
		}

		/// <summary>
		/// A piece that was an obstacle from the start wraps no behaviour and fires nothing.
		/// </summary>
		public override void Shot(Piece p)
		{
			if (behaviour != null) {
				behaviour.Shot(p);
			}
			// The break effect plays after any wrapped shot.
			p.element.BreakPiece();
		}

		public override bool IsObstacle()
		{
			return true;
		}
	}

	/// <summary> ヒールピース ターゲットリストには加えず攻撃力を回復量とする </summary>
	public class HealPiece : NormalPiece
	{
		/// <summary>
		/// Heal pieces take no targets and ignore slot effects.
		/// </summary>
		public override void AssignTarget(Enemy enemy, int damage)
		{
		}

		public override void SetShotType(Piece.Type type)
		{
		}

		/// <summary> 回復処理 ヒールピースの登録座標を射程判定にもちいる</summary>
		public override void Shot(Piece piece)
		{
			// Fires even when Damage is 0. The heal amount is Damage, and the projectile flies to
			// the scene object named HealEffect.
			var position = piece.ConvertWorldPosition();
			var shot = SingletonMonoBehaviour<ObjectPool>.Instance.GetGameObject(piece.healPrefab, position, Quaternion.identity);
			var healObj = GameObject.Find("HealEffect");

			var healEffectWorldPosition = NGUITools.GetRoot(piece.gameObject).GetComponent<UIRootScale>().UIToWorldPosition(piece.effectCamera, healObj.transform.localPosition);
			var healRenderer = shot.GetComponent<HealShotRenderer>();
			healRenderer.heal = piece.Damage;
			healRenderer.Shot(healEffectWorldPosition);
		}
	}

	/// <summary> 特殊駒　アイコンを表示し、撃った後に消す</summary>
	public class SpecialPiece : NormalPiece
	{
		public override void Init(Piece piece)
		{
			piece.iconSprite.enabled = true;
			piece.pieceSprite.spriteName = ConstantDict.blockIdToSpriteName[Piece.Type.Black];
			// The base sprite is the Black one, and the icon shows the piece's own type.
			piece.iconSprite.spriteName = ConstantDict.blockIdToSpriteName[piece.type];
			targets = new List<Enemy>();
		}

		public override void Shot(Piece piece)
		{
			// The icon is hidden after firing, even if the base Shot fired nothing because Damage
			// was 0.
			base.Shot(piece);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se029_d");
			piece.iconSprite.enabled = false;
		}

		public override bool IsSpecial()
		{
			return true;
		}
	}

	/// <summary> 属性効果は特になく、周囲6マスをチェインに加える無属性の特殊駒</summary>
	public class HexPiece : SpecialPiece
	{
		/// <summary> 相互にチェインさせる代わりに隣接したピースをchain.Addする </summary>
		public override IList<Piece> Chain(Piece piece)
		{
			// Up to six pieces, since empty neighbour points are dropped.
			return piece.GetAdjoinedPieces().ToList();
		}
	}

	/// <summary> 属性効果は特になく、6方向に直線上の駒をチェインに加える特殊駒 </summary>
	public class CrossPiece : SpecialPiece
	{
		/// <summary> 相互にチェインさせる代わりに6方向の直線上のpieceをchain.Addする </summary>
		public override IList<Piece> Chain(Piece piece)
		{
			var container = PieceContainer.Instance;
			var chained = new List<Piece>();
			// For each of the six directions, the walk keeps taking the neighbour at the same
			// index and stops at the first empty point, so pieces beyond a gap are not added.
			for (int i = 0; i < 6; i++)
			{
				var point = piece.point.AdjoinedPoints()[i];
				while (true)
				{
					var target = container.GetPiece(point);
					if (target == null) break;
					chained.Add(target);
					point = point.AdjoinedPoints()[i];
				}
			}
			return chained;
		}
	}
}
