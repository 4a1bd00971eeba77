/*
 * Sets up and shows a member skill panel. SetSkill picks the effect sprite from the skill's effect
 * type and gives every arrow the color for its target element. Show activates the object and plays
 * the scale tween, and Hide just deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle
{
	public class SkillActive : MonoBehaviour
	{
		/// <summary>
		/// Both block-generating skills share one sprite. Any skill type not listed hides the
		/// sprite.
		/// </summary>
		static IDictionary<MemberSkillType, string> effectSpriteDict =
			new Dictionary<MemberSkillType, string>
		{
			{MemberSkillType.AttackUp, "battle_skillPanel_attackUP"},
			{MemberSkillType.DefenseDown, "battle_skillPanel_DefenseDOWN"},
			{MemberSkillType.RecoveryUp, "battle_skillPanel_RecoveryUP"},
			{MemberSkillType.GenerateHex, "battle_skillPanel_makeBlock"},
			{MemberSkillType.GenerateRad, "battle_skillPanel_makeBlock"},
			{MemberSkillType.Delay, "battle_skillPanel_Delay"},
		};

		[SerializeField]
		TweenScale scaleAnimation;

		[SerializeField]
		GameObject arrowRoot;

		[SerializeField]
		UISprite effectSprite;

		UISprite[] _arrows;

		UISprite[] arrows
		{
			get
			{
				// Collects the arrow sprites, inactive ones included, on first use and caches them
				// from then on.
				return this._arrows ?? (this._arrows = arrowRoot.GetComponentsInChildren<UISprite>(true));
			}
		}

		/// <summary>
		/// Indexed by targetElement: 0 gives an empty name, and 1 to 4 give the named colors.
		/// </summary>
		string[] arrowSpriteNames = new []
		{
			string.Empty,
			"battle_skillArow_purple",
			"battle_skillArow_orange",
			"battle_skillArow_red",
			"battle_skillArow_pink"
		};

		public void SetSkill(Master.MemberSkill skill)
		{
			SetEffectType((MemberSkillType)skill.effect);
			SetArrowColor((int)skill.targetElement);
		}

		void SetEffectType(MemberSkillType skillType)
		{
			// A sprite hidden for an unlisted skill is turned back on when a listed skill is set later.
			if (effectSpriteDict.ContainsKey(skillType))
			{
				this.effectSprite.spriteName = effectSpriteDict[skillType];
				this.effectSprite.enabled = true;
			}
			else
				this.effectSprite.enabled = false;
		}

		void SetArrowColor(int colorType)
		{
			foreach (var arrow in this.arrows)
			{
				arrow.spriteName = this.arrowSpriteNames[colorType];
			}
		}

		/// <summary>
		/// ContextMenu lets Show be run from the component's inspector menu in the editor.
		/// </summary>
		[ContextMenu("Play")]
		public void Show()
		{
			this.gameObject.SetActive(true);
			scaleAnimation.PlayForward();
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}

	}
}
