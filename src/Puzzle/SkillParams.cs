/*
 * Mutable skill modifier holders that start neutral, with multipliers at 1 and recovery at 0.
 * Reset returns most fields to those values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle {
    [Serializable]
    public class MemberSkillParam {
        /// <summary>
        /// Per-piece-type attack multipliers. A type that is absent reads as 1 and is inserted on
        /// first read.
        /// </summary>
        IDictionary<Piece.Type, float> atkScale;
        public float defScale;
        public int recovery;

        public MemberSkillParam() {
	    atkScale = new Dictionary<Piece.Type, float>();
            Reset();
        }

        public void Reset() {
	    atkScale.Clear();
	    defScale = 1.0f;
	    recovery = 0;
        }

        public void SetAttackScale(Piece.Type type, float scale) {
	    float currentScale = GetAttackScale(type);
	    // Repeated calls compound. Two calls with 0.5 give 1 * 1.5 * 1.5 = 2.25.
	    atkScale[type] = currentScale * (1 + scale);
        }

        public float GetAttackScale(Piece.Type type) {
	    if (!atkScale.ContainsKey(type)) {
		atkScale[type] = 1;
	    }
	    return atkScale[type];
        }
    }

    [Serializable]
    public class LeaderSkillParam {
	public float atkScale;
	public float defScale;
	public float enemyAtkScale;
	public float enemyDefScale;
	public float timeScale;
	public bool isEntireAttack;

	public LeaderSkillParam() {
	    Reset();
	}

	/// <summary>
	/// isEntireAttack is not touched here, so it keeps whatever value it already had.
	/// </summary>
	public void Reset() {
	    atkScale = 1;
	    defScale = 1;
	    enemyAtkScale = 1;
	    enemyDefScale = 1;
	    timeScale = 1;
	}

	public bool EnemyStatusDown() {
	    // The 0.99 threshold means a scale only slightly below 1 does not count as lowered.
	    return enemyAtkScale < 0.99f || enemyDefScale < 0.99f;
	}

	public bool EnemyDelay() {
	    return timeScale < 1;
	}
    }
}
