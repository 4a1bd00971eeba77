/*
 * Builds and maintains the pool of card list icons under a grid. Awake hides the icon camera and
 * creates one more icon than the player's card capacity. AdjustIconNum later adds or removes
 * children to match a required count, then lays the grid out again.
 */
using UnityEngine;

public class CardIconHolder : MonoBehaviour
{
	[SerializeField]
	private GameObject cardIcon;
	[SerializeField]
	private GameObject cardIconGrid;
	[SerializeField]
	private GameObject cardIconCamera;
	
	public bool createEnd;

	void Awake ()
	{
		createEnd = false;
		InactiveCardIconCamera();
		CreateIcon();
	}
	
	void CreateIcon ()
	{
		// Creates maxCardNum + 1 icons, each scaled to 100 units.
		for ( int i = 0; i < PlayerStatus.maxCardNum + 1; i++ )
		{
			AddSingleCard();
		}
		cardIconGrid.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Unlike AdjustIconNum, this does not reposition the grid, so call RepositionCardGrid
	/// afterwards.
	/// </summary>
	public void AddIconObject(int count)
	{
		for ( int i = 0; i < count; i++)
		{
			AddSingleCard();
		}
	}
	
	private void AddSingleCard ()
	{
		GameObject icon = NGUITools.AddChild(cardIconGrid, cardIcon);
		icon.GetComponent<CardListIcon>().Resize(100);
	}
	
	public void RepositionCardGrid ()
	{
		cardIconGrid.GetComponent<UIGrid>().Reposition();
	}

	public void ActiveCardIconCamera ()
	{
		cardIconCamera.SetActive(true);
	}

	public void InactiveCardIconCamera ()
	{
		cardIconCamera.SetActive(false);
	}
	
	public void ResetCardIconCameraPosition (Vector3 position)
	{
		cardIconCamera.transform.localPosition = position;
	}

	public void AdjustIconNum(int n)
	{
		int count = cardIconGrid.transform.childCount;
		if ( count == n )
		{
			return;
		}
		
		// Destroys child 0 once for each excess icon. For example, 12 children with n = 10
		// destroys two and then adds none.
		for ( ; count > n; count-- )
		{
			NGUITools.Destroy(cardIconGrid.transform.GetChild(0).gameObject);
		}
		
		for ( ; count < n; count++ )
		{
			AddSingleCard();
		}
		cardIconGrid.GetComponent<UIGrid>().Reposition();
	}
}
