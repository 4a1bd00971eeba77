/*
 * Member skill effect codes 1 to 6; no member is 0.
 */
namespace Puzzle {
	/// <summary>
	/// Master.MemberSkill.effect.
	/// </summary>
	public enum MemberSkillType {
		AttackUp = 1,
		DefenseDown = 2,
		RecoveryUp = 3,
		GenerateHex = 4,
		GenerateRad = 5,
		Delay = 6
	}
}
