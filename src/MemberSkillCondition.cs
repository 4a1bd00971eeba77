using UnityEngine;
using Master;

public class MemberSkillCondition : MonoBehaviour
{
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UILabel numLabel;
	
	public void SetSkill (Master.MemberSkill skill)
	{
		// An id of 0 means no skill; both widgets are disabled until a later skill turns them back
		// on.
		if ( skill.memberSkillId == 0 )
		{
			icon.enabled = false;
			numLabel.enabled = false;
			return;
		}
		icon.enabled = true;
		numLabel.enabled = true;
		// targetElement must be a key in blockIdToSpriteName, or the lookup throws.
		icon.spriteName = ConstantDict.blockIdToSpriteName[(Puzzle.Piece.Type)skill.targetElement];
		numLabel.text = string.Format("x{0}", skill.targetParam.ToString());
	}
}
