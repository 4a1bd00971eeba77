namespace Master {
	/// <summary>
	/// A leader or member skill as SkillLabel shows it.
	/// </summary>
	public interface ISkill {
		string skillName { get; }
		string description { get; }
	}
}
