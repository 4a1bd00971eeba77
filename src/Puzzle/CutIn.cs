/*
 * Plays the leader-skill cut-in. SetCard loads the card's character texture, skill name and panel
 * texture, caching panel textures by skill type. Play freezes time, pauses PuzzleController, and
 * hides foreground particles, the effect camera and any PauseButton before playing the tween.
 * OnEnd reverses all of that, plays the skill's effect and notifies EventNotifier. Play returns at
 * once while a cut-in is already running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle{
	public class CutIn : SingletonMonoBehaviour<CutIn>{
		[SerializeField] UITexture charTexture;
		[SerializeField] UITexture effectTexture;
		[SerializeField] UILabel nameLabel;
		[SerializeField] GameObject cutinNode;

		PuzzleController controller;
		UIPlayTween player;
		HideForegroundParticle particles;
		Camera effectCamera;
		GameObject effect;
		GameObject pauseButton;
		bool playing;

		/// <summary>
		/// Skill types without an entry keep the previous panel texture; SetDamage and RateDamage
		/// share one texture.
		/// </summary>
		static IDictionary<LeaderSkillType,string> textureNameDict = new Dictionary<LeaderSkillType,string>{
			{LeaderSkillType.AttackUp	,"battle_LeaderSkillPanel_AttackUP"},
			{LeaderSkillType.DefenceDown,"battle_LeaderSkillPanel_DefenseDOWN"},
			{LeaderSkillType.HealHp		,"battle_LeaderSkillPanel_HPUP"},
			{LeaderSkillType.AttackDown	,"battle_LeaderSkillPanel_AttackDown"},
			{LeaderSkillType.DefenceUp	,"battle_LeaderSkillPanel_DefenseUP"},
			{LeaderSkillType.SetDamage	,"battle_LeaderSkillPanel_DamageAll"},
			{LeaderSkillType.RateDamage	,"battle_LeaderSkillPanel_DamageAll"},
			{LeaderSkillType.ChangeBlock,"battle_LeaderSkillPanel_ChangeBlock"},
			{LeaderSkillType.EntireAttack,"battle_LeaderSkillPanel_AttackALL"},
			{LeaderSkillType.Slow		,"battle_LeaderSkillPanel_SpeedDOWN"},
		};
		IDictionary<LeaderSkillType,Texture2D> textureCache;
		void Awake(){
			controller = GameObject.FindObjectOfType<PuzzleController>();
			player = GetComponent<UIPlayTween>();
			particles = GetComponent<HideForegroundParticle>();
			// EffectCamera and eff_SkillATF are found by name, so both must be active in the scene
			// when this wakes; the effect then starts hidden.
			effectCamera = GameObject.Find("EffectCamera").GetComponent<Camera>();
			effect = GameObject.Find("eff_SkillATF");
			textureCache = new Dictionary<LeaderSkillType, Texture2D>();
			effect.SetActive(false);
			playing = false;
		}
		public void SetCard(Card card){
			charTexture.mainTexture = TextureHolder.GetCharacter(card.cardId,false);
			var leaderSkill = card.leaderSkill;
			// Skill type and attribute are kept for PlayEffect, which runs later from OnEnd.
			this.skillType = (LeaderSkillType)leaderSkill.effect;
			this.pieceType = (Piece.Type)card.attribute;
			nameLabel.text = leaderSkill.skillName;
			if(!textureNameDict.ContainsKey(skillType)){
				return;
			}
			if(!this.textureCache.ContainsKey(skillType)){
				textureCache[skillType] = Resources.Load<Texture2D>("Textures/LeaderSkill/" + textureNameDict[skillType]);
			}
			this.effectTexture.mainTexture = textureCache[skillType];
		}
		[ContextMenu("Play")]
		public void Play(){
			if(playing){return;}
			// Time stays frozen until OnEnd sets the scale back to 1.
			Time.timeScale = 0f;
			playing = true;
			controller.Pause();
			this.particles.Hide();
			this.effectCamera.enabled = false;
			this.cutinNode.SetActive(true);
			// Looked up on each play and remembered, so OnEnd shows the same object again and then
			// forgets it.
			this.pauseButton = GameObject.Find("PauseButton");
			if(this.pauseButton != null){
				pauseButton.SetActive(false);
			}
			this.player.Play(true);
		}
		public void OnEnd(){
			Time.timeScale = 1f;
			this.playing = false;
			controller.Resume();
			this.particles.Restore();
			PlayEffect();
			this.effectCamera.enabled = true;
			this.cutinNode.SetActive(false);
			if(this.pauseButton != null){
				this.pauseButton.SetActive(true);
				this.pauseButton = null;
			}
			SingletonMonoBehaviour<EventNotifier>.Instance.CutIn();
		}

		LeaderSkillType skillType;
		Piece.Type pieceType;
		public void PlayEffect(){
			// Attack up, defence up and entire attack show the shared effect object; defence down,
			// attack down and slow play a damage effect in the card's attribute on every enemy of
			// the current phase; other types show nothing.
			switch(skillType){
			case LeaderSkillType.AttackUp:
			case LeaderSkillType.DefenceUp:
			case LeaderSkillType.EntireAttack:
				effect.SetActive(true);
				break;
			case LeaderSkillType.DefenceDown:
			case LeaderSkillType.AttackDown:
			case LeaderSkillType.Slow:
				var phase = SingletonMonoBehaviour<PhaseSequence>.Instance.Peek();
				foreach(var enemy in phase.GetEnemies()){
					enemy.DamageEffect(pieceType,enemy.GetDamagePosition(),false);
				}
				break;
			}
		}
		public void HideEffect() {
			// The shared effect turned on by PlayEffect stays active until this is called.
			this.effect.SetActive(false);
		}
	}
}
