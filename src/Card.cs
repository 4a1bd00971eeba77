/*
 * Holds one user-owned card read from JSON fields and exposes the ICardParam values that the
 * detail and icon views read. Cost, attribute, image index, name, description and rarity are not
 * stored; they are read through the master card found by cardId. The master card and both skill
 * records are looked up on first access and then cached. Two cards compare equal by userCardId
 * alone.
 */
using UnityEngine;
using System.Collections;
using Master;

public class Card : JsonData<Card>, ICardParam
{
	[JsonField]
	public long userCardId { get; set; }

	/// <summary>
	/// The lookup is cached after the first access, so changing cardId later does not refresh it.
	/// </summary>
	public Master.Card master {
		get { return _master ?? (_master = Master.Card.Find(cardId)); }
	}
	
	private Master.Card _master = null;
	
	public long rarityId {
		get { return master.rarityId; }
	}
	
	[JsonField]
	public long rank { get; set; }
	[JsonField]
	public long level { get; set; }
	[JsonField]
	public long maxLevel { get; set; }
	[JsonField]
	public long hp { get; set; }
	[JsonField]
	public long atk { get; set; }
	[JsonField]
	public long def { get; set; }
	[JsonField]
	public long recovery { get; set; }
	[JsonField]
	public long createTime { get; set; }


	public long cost {
		get{ return master.cost;}
	}
	
	public long attribute {
		get{ return master.elementType;}
	}
	
	public long imageIndex {
		get{ return master.cardId;}
	}
	public string name { get { return master.cardName;}}
	public string description {get { return master.description;}}
	
	[JsonField]
	public long exp { get; set; }

	public static string[] RARITY_TABLE = new string[]{"N", "R", "SR", "UR"};
	[JsonField]
	public long cardId { get; set; }
	
	[JsonField]
	public long leaderSkillId { get; private set; }

	private Master.LeaderSkill _leaderSkill;
	public Master.LeaderSkill leaderSkill
	{
		get{ return _leaderSkill ?? (_leaderSkill = LeaderSkill.Find(leaderSkillId)); }
	}
	
	[JsonField]
	public long memberSkillId { get;private set; }
	
	private Master.MemberSkill _memberSkill;
	public Master.MemberSkill memberSkill
	{
		get { return _memberSkill ?? (_memberSkill = MemberSkill.Find(memberSkillId)); }
	}
	
	/// <summary>
	/// The rank ceiling for limit breaks. CardDetailSprite shows MAX_LIMIT_BREAK_LEVEL - rank, so a
	/// rank 1 card shows a remaining count of 3.
	/// </summary>
	public static int MAX_LIMIT_BREAK_LEVEL = 4;

	public bool deleted { get; set; }

	public Card ()
	{

	}

	/// <summary>
	/// Copies every stored field from another card parameter and clears deleted. createTime is not
	/// copied, so it stays 0.
	/// </summary>
	public Card (ICardParam card)
	{
		cardId = card.cardId;
		userCardId = card.userCardId;
		rank = card.rank;
		level = card.level;
		maxLevel = card.maxLevel;
		hp = card.hp;
		atk = card.atk;
		def = card.def;
		recovery = card.recovery;
		exp = card.exp;
		deleted = false;
		leaderSkillId = card.leaderSkillId;
		memberSkillId = card.memberSkillId;
	}

	/// <summary>
	/// Builds a fresh rank 0, level 1 card from the master default stats and the first skill ids.
	/// userCardId, exp and maxLevel stay 0.
	/// </summary>
	[System.Obsolete]
	public Card (Master.Card card)
	{
		cardId = card.cardId;
		rank = 0;
		level = 1;
		hp = card.defaultHp;
		atk = card.defaultAttack;
		def = card.defaultDefence;
		recovery = card.defaultRecovery;

		leaderSkillId = card.leaderSkillId1;
		memberSkillId = card.memberSkillId1;

		deleted = false;
	}
	
	/// <summary>
	/// Identity is userCardId only, so two copies of one owned card with different stats are equal.
	/// Null is never equal.
	/// </summary>
	public bool Equals(Card other)
	{
		if ( other == null )
		{
			return false;
		}
		
		return userCardId.Equals(other.userCardId);
	}
	
	#region IJsonObject
	/// <summary>
	/// Delegates to ParseJson with this instance as the target.
	/// </summary>
	public void Parse(System.Collections.IDictionary jsonObj)
	{
		ParseJson(jsonObj, this);
	}
	#endregion
}
