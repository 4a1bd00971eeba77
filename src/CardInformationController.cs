/*
 * Fills the information panel of the card detail window from one card. It hides the leader icon,
 * renders status and skills, sets the leader and member skill conditions from records looked up by
 * id, shows the master card's description and cost, and sets the experience bar.
 */
using UnityEngine;
using Master;

public class CardInformationController : MonoBehaviour
{
	[SerializeField]
	private UISprite leaderIcon;
	[SerializeField]
	private UISprite cardExpValue;
	[SerializeField]
	private UILabel expToNextLevel;
	[SerializeField]
	private UILabel cardCost;
	[SerializeField]
	private UILabel description;
	[SerializeField]
	private LeaderSkillCondition leaderSkillCondition;
	[SerializeField]
	private MemberSkillCondition memberSkillCondition;
	[SerializeField]
	private CardSkillRenderer skillRenderer;
	[SerializeField]
	private CardStatusRenderer statusRenderer;
	[SerializeField]
	private CardLevelBar bar;
	
	public void InitCardInformation(ICardParam card)
	{
		leaderIcon.alpha = 0;

		statusRenderer.SetCard(card);
		skillRenderer.SetCard(card);
		
		// Looked up by id here, not through the card's cached skill properties.
		leaderSkillCondition.SetSkill(LeaderSkill.Find(card.leaderSkillId));
		memberSkillCondition.SetSkill(MemberSkill.Find(card.memberSkillId));
		
		description.text = card.master.description;
		cardCost.text = card.master.cost.ToString();
		
		bar.InitBar(card);
	}
}
