/*
 * Applies a card's skill to the battle. Most effects fold a per-mille parameter into multipliers
 * held by the SkillParamManager singleton. The other effects reserve or convert pieces, heal the
 * player or delay the current target. InvokeLeaderSkill also spends SP, plays the card's cut-in
 * and then calls AddLeaderSkill on the leader card. RemoveLeaderSkill divides out the same factors
 * that InvokeLeaderSkill multiplied in, so both calls must see the same effectParam for the scales
 * to return to their earlier values.
 */
using UnityEngine;

namespace Puzzle {
    public class SkillInvoker : SingletonMonoBehaviour<SkillInvoker> {
	public void InvokeMemberSkill(MemberCard member) {
	    Card card = member.card;
	    Master.MemberSkill skill = card.memberSkill;
	    switch (skill.effect) {
	    case (long)MemberSkillType.AttackUp:
		// SetAttackScale multiplies the current element scale by (1 + ratio). An effectParam of
		// 500 raises a scale of 1.0 to 1.5.
		SingletonMonoBehaviour<SkillParamManager>.Instance.member.SetAttackScale((Piece.Type)skill.targetElement, skill.effectParam / 1000f);
		break;
	    case (long)MemberSkillType.DefenseDown:
		// Keeps the remaining fraction, and repeated invocations compound. An effectParam of 200
		// gives (1000 - 200) / 1000 = 0.8, so enemy defence drops by 20%.
		SingletonMonoBehaviour<SkillParamManager>.Instance.member.defScale *= (1000 - skill.effectParam) / 1000f;
		break;
	    case (long)MemberSkillType.RecoveryUp:
		// Adds a share of the card's own recovery stat, truncated by the int cast. A card.recovery
		// of 300 with an effectParam of 500 adds 150.
		SingletonMonoBehaviour<SkillParamManager>.Instance.member.recovery += (int)(card.recovery * skill.effectParam / 1000f);
		break;
	    case (long)MemberSkillType.GenerateHex:
		SingletonMonoBehaviour<PieceContainer>.Instance.ReservePiece(Piece.Type.Hex);
		break;
	    case (long)MemberSkillType.GenerateRad:
		SingletonMonoBehaviour<PieceContainer>.Instance.ReservePiece(Piece.Type.Cross);
		break;
	    case (long)MemberSkillType.Delay:
		DelayTarget(skill.effectParam);
		break;
	    default:
		Debug.LogError(string.Format("Skill Type {0} Skill Param {1}", skill.effect, skill.effectParam));
		break;
	    }
	}

	/// <summary>
	/// Returns without effect when there is no current phase or no current target. Otherwise it
	/// delays the target by a per-mille share of its maxDuration: a maxDuration of 10 with a
	/// delayParam of 250 gives 2.5.
	/// </summary>
	void DelayTarget(long delayParam) {
	    Phase current = SingletonMonoBehaviour<PhaseSequence>.Instance.Peek();
	    if (current == null) {
		return;
	    }
	    Enemy target = current.GetCurrentTarget();
	    if (target == null) {
		return;
	    }
	    float duration = target.maxDuration * delayParam / 1000f;
	    target.Delay(duration);
	}

	public void InvokeLeaderSkill(LeaderCard leader) {
	    Card card = leader.card;
	    Master.LeaderSkill skill = card.leaderSkill;
	    if (!CanInvoke(skill)) {
		return;
	    }
	    LeaderSkillParam param = SingletonMonoBehaviour<SkillParamManager>.Instance.leader;
	    switch (skill.effect) {
	    case (long)LeaderSkillType.AttackUp:
		// Unlike the member skill, this multiplies by the raw ratio rather than by 1 + ratio. An
		// effectParam of 1500 gives 1.5, while a value below 1000 would lower atkScale.
		param.atkScale *= skill.effectParam / 1000f;
		break;
	    case (long)LeaderSkillType.DefenceDown:
		param.enemyDefScale *= (1000 - skill.effectParam) / 1000f;
		break;
	    case (long)LeaderSkillType.HealHp:
		GameStatus data = SingletonMonoBehaviour<BattleSerializeData>.Instance.status;
		// A playerMaxHp of 2000 with an effectParam of 250 heals (int)(2000 * 250 / 1000f) = 500.
		int recoveryHp = (int)(data.playerMaxHp * skill.effectParam / 1000f);
		SingletonMonoBehaviour<PlayerStatusController>.Instance.IncreaseHp(recoveryHp);
		break;
	    case (long)LeaderSkillType.AttackDown:
		param.enemyAtkScale *= (1000 - skill.effectParam) / 1000f;
		break;
	    case (long)LeaderSkillType.DefenceUp:
		param.defScale *= skill.effectParam / 1000f;
		break;
	    case (long)LeaderSkillType.SetDamage:
		break;
	    case (long)LeaderSkillType.RateDamage:
		break;
	    case (long)LeaderSkillType.ChangeBlock:
		SingletonMonoBehaviour<PieceContainer>.Instance.ChangePieces(skill.blockFromType, skill.blockToType);
		break;
	    case (long)LeaderSkillType.EntireAttack:
		param.isEntireAttack = true;
		break;
	    case (long)LeaderSkillType.Slow:
		param.timeScale *= skill.effectParam / 1000f;
		break;
	    default:
		Debug.LogError(string.Format("Skill Type {0} Skill Param {1}", skill.effect, skill.effectParam));
		break;
	    }
	    // Runs after the switch whatever the effect was, including unrecognised ones. targetParam
	    // is negated so that UpdateSp drains both SP and the gauge.
	    SingletonMonoBehaviour<SynchroController>.Instance.UpdateSp((int)-skill.targetParam);
	    CutIn cut = SingletonMonoBehaviour<CutIn>.Instance;
	    cut.SetCard(card);
	    cut.Play();
	    leader.AddLeaderSkill();
	}

	/// <summary>
	/// Each multiplicative factor is undone by dividing by the same value. Effects that leave no
	/// lasting factor (HealHp, SetDamage, RateDamage, ChangeBlock) reach the default branch and are
	/// logged as errors.
	/// </summary>
	public static void RemoveLeaderSkill(Master.LeaderSkill skill) {
	    LeaderSkillParam param = SingletonMonoBehaviour<SkillParamManager>.Instance.leader;
	    switch (skill.effect) {
	    case (long)LeaderSkillType.AttackUp:
		param.atkScale /= skill.effectParam / 1000f;
		break;
	    case (long)LeaderSkillType.DefenceDown:
		param.enemyDefScale /= (1000 - skill.effectParam) / 1000f;
		break;
	    case (long)LeaderSkillType.AttackDown:
		param.enemyAtkScale /= (1000 - skill.effectParam) / 1000f;
		break;
	    case (long)LeaderSkillType.DefenceUp:
		param.defScale /= skill.effectParam / 1000f;
		break;
	    case (long)LeaderSkillType.EntireAttack:
		param.isEntireAttack = false;
		break;
	    case (long)LeaderSkillType.Slow:
		param.timeScale /= skill.effectParam / 1000f;
		break;
	    default:
		Debug.LogError(string.Format("Skill Type {0} Skill Param {1}", skill.effect, skill.effectParam));
		break;
	    }
	}

	bool CanInvoke(Master.LeaderSkill skill) {
	    return true;
	}
    }
}
