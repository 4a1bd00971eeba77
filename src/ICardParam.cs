/// <summary>
/// Read-only face of a card, as shown by the detail window and the icons.
/// </summary>
public interface ICardParam
{
	long cardId { get; }
	long userCardId { get; }
	long rarityId { get; }
	long rank { get; }
	long level { get; }
	long maxLevel { get; }
	long hp { get; }
	long atk { get; }
	long def { get; }
	long recovery { get; }
	long exp { get; }
	long leaderSkillId { get; }
	long memberSkillId { get; }
	Master.Card master { get; }
	Master.LeaderSkill leaderSkill { get; }
	Master.MemberSkill memberSkill { get; }
}
