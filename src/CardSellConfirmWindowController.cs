/*
 * Confirmation window for a sale, with two modes. InitForSell fills the grid with the chosen
 * cards, shows their total from CardSellController.CalcPrice and enables the sell button.
 * InitForFinishSell empties the grid, disables the button, hides the gold amount and switches the
 * header sprite and the label to the finished state. CardSellController calls the first from
 * DecisionButton and the second from OnSell.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSellConfirmWindowController : MonoBehaviour {
    
    [SerializeField]
    private GameObject sellCardGrid;

    [SerializeField]
    private UILabel explanationLabel;

	[SerializeField]
	private UIButton executeSellButton;

	[SerializeField]
	private UISprite sellCardIndex;

    [SerializeField]
    private GameObject selectCardLabel;

    [SerializeField]
    private GoldLabel goldLabel;

	private int salePrice;
	
    public void InitForSell(List<Card> cardList)
    {
        int index = 0;

        foreach (Transform child in sellCardGrid.transform)
        {
            SimpleCardIcon cardIcon = child.GetComponent<SimpleCardIcon>();
			
            if (index < cardList.Count)
            {
                // A filled slot drops the plus icon and gets the limit-break mark, the reverse of
                // SetNoIcon below.
                cardIcon.SetCard(cardList[index]);
                cardIcon.RemovePlusIcon();
                cardIcon.AddLimitBreak();
            }
            else
            {
                SetNoIcon(cardIcon);
            }
            cardIcon.Resize(100);
            index++;
        }
        
        // The total is computed from the same list the grid shows, using the same formula as the
        // sell screen's own gold label.
        salePrice = CardSellController.CalcPrice(cardList);

        explanationLabel.text = "売却価格";
		goldLabel.Show(salePrice);
        executeSellButton.isEnabled = true;

		sellCardIndex.spriteName = "index_SellCard";
        selectCardLabel.SetActive(false); 
    }

	public void InitForFinishSell()
	{
        foreach (Transform child in sellCardGrid.transform)
        {
            SimpleCardIcon cardIcon = child.GetComponent<SimpleCardIcon>();
            SetNoIcon(cardIcon);
        }

        // The button stays disabled until InitForSell runs again for a new selection.
        executeSellButton.isEnabled = false;
        explanationLabel.text = "売却完了";
		goldLabel.Hide();
		
		sellCardIndex.spriteName = "index_SellCard_Fix";
		selectCardLabel.SetActive(true);
	}

	/// <summary>
	/// An empty slot shows the plus icon and no limit-break mark.
	/// </summary>
	private void SetNoIcon(SimpleCardIcon cardIcon)
    {
        cardIcon.NoIcon();
        cardIcon.AddPlusIcon();
        cardIcon.RemoveLimitBreak();
    }
}
