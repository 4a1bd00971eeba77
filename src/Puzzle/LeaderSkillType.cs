namespace Puzzle {
	/// <summary>
	/// Master.LeaderSkill.effect; 0 means no skill.
	/// </summary>
	public enum LeaderSkillType {
		AttackUp = 1,
		DefenceDown = 2,
		HealHp = 3,
		AttackDown = 4,
		DefenceUp = 5,
		SetDamage = 6,
		RateDamage = 7,
		ChangeBlock = 8,
		EntireAttack = 9,
		Slow = 10
	}
}
