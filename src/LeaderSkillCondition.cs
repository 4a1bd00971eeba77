/*
 * Shows a leader skill's target parameter as a percentage together with its synchro sprite, or
 * hides both when the skill id is 0.
 */
using UnityEngine;
using Master;

public class LeaderSkillCondition : MonoBehaviour
{
	[SerializeField]
	private UILabel condition;
	[SerializeField]
	private UISprite synchroSprite;
	
	public void SetSkill (Master.LeaderSkill skill)
	{
		if ( skill.leaderSkillId == 0 )
		{
			condition.enabled = false;
			synchroSprite.alpha = 0;
		}
		else
		{
			condition.enabled = true;
			// For example, a targetParam of 30 reads 30%.
			condition.text = string.Format("{0}%", skill.targetParam.ToString());
			synchroSprite.alpha = 1;
		}
	}
}
