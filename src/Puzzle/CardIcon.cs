/*
 * Draws one card's icon and owns its skill and ability effects. Awake takes the ready effect from
 * this object and creates the active, hit, hold and stan effects as children from prefabs, with
 * hold and stan starting inactive. SetCard then sets the texture, the element of the ready effect
 * and, for cards with a member skill, the active effect's skill. Hold and stan tint the icon green
 * until StopAbnormalCondition restores white and hides both.
 */
using UnityEngine;

namespace Puzzle {
	[RequireComponent(typeof(UITexture))]
	public class CardIcon : MonoBehaviour {
		[SerializeField] private GameObject activePrefab;
		[SerializeField] private GameObject hitPrefab;
		[SerializeField] private GameObject holdPrefab;
		[SerializeField] private GameObject stanPrefab;
		UITexture icon;
		SkillReady readyEffect;
		SkillActive activeEffect;

		/// <summary>
		/// Guards Ready so the ready effect plays once until Cancel resets it.
		/// </summary>
		bool ready;

		ParticleSystem hitEffect;
		ParticleSystem holdEffect;
		ParticleSystem stanEffect;
		protected virtual void Awake(){
			this.icon = this.GetComponent<UITexture>();

			//発動エフェクト
			this.readyEffect = this.GetComponent<SkillReady>();
			GameObject obj = NGUITools.AddChild(gameObject,this.activePrefab);
			this.activeEffect = obj.GetComponent<SkillActive>();

			this.ready = false;

			//****Ability****
			obj = NGUITools.AddChild(gameObject,this.hitPrefab);
			this.hitEffect = obj.GetComponent<ParticleSystem>();

			obj = NGUITools.AddChild(gameObject,this.holdPrefab);
			obj.SetActive(false);
			this.holdEffect = obj.GetComponent<ParticleSystem>();

			//スキル封印
			obj = NGUITools.AddChild(gameObject,this.stanPrefab);
			obj.SetActive(false);
			this.stanEffect = obj.GetComponent<ParticleSystem>();
		}
		public void SetCard(Card card){
			// Skipped when memberSkillId is 0, leaving the active effect's skill unset.
			if(card.memberSkillId != 0){
				this.activeEffect.SetSkill(card.memberSkill);
			}
			this.icon.mainTexture = TextureHolder.GetCardTexture(card.cardId);
			this.readyEffect.SetElementType((int)card.attribute);
		}
		public void Activate(){
			this.activeEffect.Show();
		}
		public void Hide(){
			this.readyEffect.Hide();
		}
		public void Cancel(){
			this.ready = false;
			this.readyEffect.Cancel();
		}
		public void Ready(){
			if(ready){
				return;
			}
			ready = true;
			this.readyEffect.Play();
		}
		public void PlayHitEffect(){
			this.hitEffect.Play();
		}
		public void PlayHoldEffect(){
			var color = new Color(0,1,0,0.8f);
			icon.color = color;
			this.holdEffect.gameObject.SetActive(true);
		}
		public void PlayStanEffect(){
			var color = new Color(0,1,0,0.8f);
			icon.color = color;
			this.stanEffect.gameObject.SetActive(true);
		}
		public void StopAbnormalCondition(){
			icon.color = Color.white;
			this.holdEffect.gameObject.SetActive(false);
			this.stanEffect.gameObject.SetActive(false);
		}
	}
}
