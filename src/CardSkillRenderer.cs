/*
 * Shows a card's member and leader skill names and descriptions. It also updates the condition
 * widgets when they sit on the same objects as the skill labels.
 */
using UnityEngine;

public class CardSkillRenderer : MonoBehaviour
{
	[SerializeField]
	private SkillLabel memberSkill;
	[SerializeField]
	private SkillLabel leaderSkill;
	
	public void SetCard(ICardParam card)
	{
		memberSkill.SetSkill(card.memberSkill);
		MemberSkillCondition memberCondition = memberSkill.GetComponent<MemberSkillCondition>(); 
		// The condition component is optional on each label.
		if ( memberCondition != null )
		{
			memberCondition.SetSkill(card.memberSkill);
		}
		leaderSkill.SetSkill(card.leaderSkill);
		LeaderSkillCondition leaderCondition = leaderSkill.GetComponent<LeaderSkillCondition>(); 
		if ( leaderCondition != null)
		{
			leaderCondition.SetSkill(card.leaderSkill);
		}
	}
}
