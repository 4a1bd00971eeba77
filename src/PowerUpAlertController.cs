/*
 * Power-up confirmation popup. It lists the material cards in the existing grid slots and shows or
 * hides the PopUpWindow on the same object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpAlertController : MonoBehaviour
{
	[SerializeField]
	private GameObject materialGrid;
	
	public void SetMaterialCards (List<Card> cards)
	{
		// check material grid
		int index = 0;
		foreach ( Transform materialIconTransform in materialGrid.transform )
		{
			SimpleCardIcon icon = materialIconTransform.GetComponent<SimpleCardIcon>();
			icon.Resize(100);
			// Fills slots in child order. For example, three cards over five slots fill the first
			// three and empty the last two, and cards beyond the slot count are not shown.
			if ( index < cards.Count )
			{
				icon.SetCard(cards[index]);
				icon.AddLimitBreak();
			}
			else
			{
				icon.NoIcon();
				icon.RemoveLimitBreak();
			}
			index++;
		}
	}
	
	public void Show ()
	{
		GetComponent<PopUpWindow>().Show();
	}
	
	public void Hide ()
	{
		GetComponent<PopUpWindow>().Hide();
	}
}
