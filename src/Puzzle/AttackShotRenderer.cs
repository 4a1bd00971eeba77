/*
 * Drives a pooled attack shot: its element type tints the trail and is passed to the target's
 * damage effect when the shot ends, after which the object always goes back to the pool.
 */
using System;
using UnityEngine;

namespace Puzzle
{
	[RequireComponent(typeof(TrailRenderer))]
	public class AttackShotRenderer : ShotRenderer
	{
		public Enemy Target { get; set; }

		protected override void Awake()
		{
			base.Awake();
			this.trail = base.GetComponent<TrailRenderer>();
			this.labelParent = GameObject.Find("DamageLabels");
		}

		public void SetType(Piece.Type elementType)
		{
			// Type value 1 maps to colors[0]; an index outside the array leaves the tint
			// unchanged, but the type is still stored.
			int colorIndex = (int)elementType - 1;
			if (colorIndex < this.colors.Length && colorIndex >= 0)
			{
				this.trail.material.SetColor("_TintColor", this.colors[colorIndex]);
			}
			this.elementType = elementType;
		}

		public override void OnShotEnd()
		{
			if (this.Target == null)
			{
				SingletonMonoBehaviour<ObjectPool>.Instance.ReleaseGameObject(base.gameObject);
				return;
			}
			Vector3 position = base.transform.position;
			// Only a positive value from SyncHP produces a damage label; the hit effect plays
			// regardless.
			int damage = this.Target.SyncHP();
			if (damage > 0)
			{
				Vector3 uiPosition = this.scaler.WorldToUIPosition(position);
				GameObject widget = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget(this.DamageLabelPrefab, this.labelParent);
				widget.GetComponent<DamageLabel>().ShowDamage(damage, uiPosition);
			}
			this.Target.DamageEffect(this.elementType, position, true);
			SingletonMonoBehaviour<ObjectPool>.Instance.ReleaseGameObject(base.gameObject);
		}

		[SerializeField]
		private GameObject DamageLabelPrefab;

		[SerializeField]
		private Color[] colors;

		private TrailRenderer trail;

		private GameObject labelParent;

		private Piece.Type elementType;
	}
}
