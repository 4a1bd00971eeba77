/*
 * Holds the battle's member and leader skill modifiers and combines them into the scales that
 * callers read. Enemy defence and per-element attack scales are the products of both sources.
 * Awake replaces both holders with new ones starting at neutral values.
 */
using UnityEngine;

namespace Puzzle {
    public class SkillParamManager : SingletonMonoBehaviour<SkillParamManager> {
        public MemberSkillParam member;
        public LeaderSkillParam leader;

	public void Awake() {
	    member = new MemberSkillParam();
	    leader = new LeaderSkillParam();
	}

        public float GetEnemyDefScale() {
	    return member.defScale * leader.enemyDefScale ;
        }

        public float GetMemberSkillAttackScale(Piece.Type type) {
	    return member.GetAttackScale(type);
        }

        public float GetLeaderSkillAttackScale() {
            return leader.atkScale;
        }

	/// <summary>
	/// A member scale of 1.5 for this type with a leader atkScale of 1.2 gives 1.8.
	/// </summary>
	public float GetSkillAttackScale(Piece.Type type) {
	    return member.GetAttackScale(type) * leader.atkScale;
	}
    }
}
