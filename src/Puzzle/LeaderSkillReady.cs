/*
 * Shows the leader skill button's effects. Ready and active particle effects are created on first
 * use, offset by (37.5, 37.5). Clicking while the leader can activate hides the ready effect and
 * invokes the leader skill. SetLeaderCard must be called before OnClick or Active.
 */
using UnityEngine;

namespace Puzzle
{
	public class LeaderSkillReady : MonoBehaviour
	{
		[SerializeField]
		GameObject readyPrefab;
		
		[SerializeField]
		GameObject[] activePrefabs;

		LeaderCard leader;

		ParticleSystem _readyEffect;
		ParticleSystem _activeEffect;

		ParticleSystem ReadyEffect
		{
			get
			{				
				if (_readyEffect == null)
				{
					var obj = NGUITools.AddChild(this.gameObject, this.readyPrefab);
					obj.transform.localPosition += offset;

					this._readyEffect = obj.GetComponent<ParticleSystem>();
				}

				return _readyEffect;
			}
		}

		ParticleSystem ActiveEffect
		{
			get
			{
				// Returns null until SetLeaderCard has been called.
				if (this.leader == null)
				{
					return null;
				}

				if (_activeEffect == null)
				{
					// Attribute is 1-based, so attribute 1 picks activePrefabs[0]. The effect is
					// created once, on first use.
					var prefab = this.activePrefabs[this.leader.card.attribute - 1];
					var obj = NGUITools.AddChild(this.gameObject, prefab);
					obj.transform.localPosition += offset;
                    this._activeEffect = obj.GetComponent<ParticleSystem>();
				}
				return _activeEffect;
			}
		}

		/// <summary>
		/// Field initializers run before any accessor, so the offset is ready at first use.
		/// </summary>
		Vector3 offset = new Vector3(37.5f, 37.5f);
		
		public void SetLeaderCard(LeaderCard card)
		{
			this.leader = card;
		}

		void OnClick()
		{
			if (leader.canActivate)
			{
				this.Hide();
				SingletonMonoBehaviour<SkillInvoker>.Instance.InvokeLeaderSkill(this.leader);
			}
		}		
		
		public void Ready()
		{
			// Vibrates only when the vibration setting is on.
			if (Settings.IsVibrationOn())
			{
				Handheld.Vibrate();
			}
	
			this.ReadyEffect.gameObject.SetActive(true);
			this.ReadyEffect.Play();
		}

		public void Hide()
		{
			this.ReadyEffect.Stop();
			this.ReadyEffect.gameObject.SetActive(false);
		}

		public void Active()
		{
			this.ActiveEffect.Play();
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se030");
		}

		public void Inactive()
		{
			this.ActiveEffect.Stop();
		}
	}
}
