/*
 * Passes one card to its status, skill and icon renderers so all three show the same card.
 */
using UnityEngine;

public class CardStatusItem : MonoBehaviour {

	[SerializeField] CardStatusRenderer status;
	[SerializeField] CardSkillRenderer skill;
	[SerializeField] SimpleCardIcon icon;
	public void SetCard(Card card){
		this.status.SetCard(card);
		this.skill.SetCard(card);
		this.icon.SetCard(card);
	}
}
