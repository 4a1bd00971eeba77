/*
 * Writes the name and description of any ISkill into two labels, for member and leader skills
 * alike.
 */
using UnityEngine;
using Master;

public class SkillLabel : MonoBehaviour
{
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel descriptionLabel;
	
	public void SetSkill(ISkill skill)
	{
		nameLabel.text = skill.skillName;
		descriptionLabel.text = skill.description;
	}
}
