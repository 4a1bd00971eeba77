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
		MemberSkillCondition mCondition = memberSkill.GetComponent<MemberSkillCondition>(); 
		if ( mCondition != null )
		{
			mCondition.SetSkill(card.memberSkill);
		}
		leaderSkill.SetSkill(card.leaderSkill);
		LeaderSkillCondition lCondition = leaderSkill.GetComponent<LeaderSkillCondition>(); 
		if ( lCondition != null)
		{
			lCondition.SetSkill(card.leaderSkill);
		}
	}
}
