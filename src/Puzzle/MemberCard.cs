/*
 * A party member's card during a puzzle. It decides from a chain's pieces whether the member skill
 * fires, drives the card icon's ready, activate and cancel states, and counts down a timed
 * abnormal condition. SetCard must run first, because it fetches the CardIcon that every other
 * method uses. Update counts the condition's time down each frame and resets the type to None when
 * the time runs out.
 */
using System.Collections.Generic;

using UnityEngine;
using Master;

namespace Puzzle
{
	public class MemberCard : MonoBehaviour
	{
		private float abnormalRemainTime;
		private AbnormalCondition.Type type;
		public Card card { get; protected set; }
		protected CardIcon icon;

		public AbnormalCondition.Type StatusType {
			get { return type; }
		}

		public virtual void SetCard (Card card)
		{
			this.card = card;
			icon = GetComponent<CardIcon>();
			icon.SetCard (card);
			abnormalRemainTime = 0;
		}

		public void SetAbnormalCondition (AbnormalCondition cond)
		{
			type = cond.type;
			abnormalRemainTime = cond.RandomTime();

			icon.PlayHitEffect ();
			// The condition effect starts one second after the hit effect, so the two do not
			// overlap.
			Invoke ("ShowEffect", 1);
			
		}

		void ShowEffect ()
		{
			switch (type) {
			case AbnormalCondition.Type.StatusStan:
				icon.PlayStanEffect ();
				break;
			case AbnormalCondition.Type.MemberSkillStan:
				icon.PlayHoldEffect ();
				break;
			}
		}

		public void Activate (IList<Piece> pieces)
		{
			if (CanActivate (pieces)) {
				icon.Activate ();
				SingletonMonoBehaviour<SkillInvoker>.Instance.InvokeMemberSkill(this);
			}
			// The icon is cancelled whether or not the skill fired, so it always leaves the ready
			// state.
			icon.Cancel ();
		}

		public void Cancel ()
		{
			icon.Cancel ();
		}

		public bool WillActivate (IList<Piece> pieces)
		{
			var active = CanActivate (pieces);

			if (active) {
				icon.Ready ();
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se019");
			} else {
				icon.Hide ();
			}
			return active;
		}
		public bool CanActivate (IList<Piece> pieces)
		{
			MemberSkill skill = card.memberSkill;
			// A skill id of 0 means the card has no member skill, and it can never activate.
			if (skill.memberSkillId == 0) {
				return false;
			}
			var count = 0;
			foreach (var piece in pieces) {
				if (piece.type == (Piece.Type)skill.targetElement) {
					count++;
				}
			}
			// For example, with targetParam 3 a chain holding two pieces of the target element
			// returns false, and three return true.
			return count >= skill.targetParam;
		}
		
		public void ResetAbnormalCondition ()
		{
			abnormalRemainTime = 0;
			type = AbnormalCondition.Type.None;
			icon.StopAbnormalCondition ();
		}

		protected virtual void Update ()
		{
			if (abnormalRemainTime <= 0) {
				type = AbnormalCondition.Type.None;
				icon.StopAbnormalCondition ();
				return;
			}
			abnormalRemainTime -= Time.deltaTime;
		}
	}
}
