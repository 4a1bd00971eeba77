using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The steps of the strengthen screen that PowerUpController hands to its strategy.
/// </summary>
public interface PowerUpInterface
{
	void SetController (PowerUpController controller);
	void Init();
	void ExecuteSort(List<Card> sortedCard, Card baseCard, List<Card> materialCardList, 
	                 GameObject cardGrid, PowerUpState state);
	void SelectBaseCard(CardListIcon cardIcon);
	void SelectMaterialCard(CardListIcon cardIcon);
	void Decision (PowerUpState state);
	void CancelButton(PowerUpState state);
	void ExecutePowerUp();
}
