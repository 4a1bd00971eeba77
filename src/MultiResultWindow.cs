/*
 * Fills and animates a multi-draw result window: SetCards adds one icon per card to the scroll
 * view and hides the buttons, then Show opens the window and starts staggered coroutines that
 * reveal each icon, may raise an alert, and fade the buttons in last. DestroyCards clears the
 * icons between uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiResultWindow : MonoBehaviour 
{
	[SerializeField]
	private PopUpWindow window;
	[SerializeField]
	private GameObject scrollView;
	[SerializeField]
	private GameObject cardPrefab;
	[SerializeField] 
	private EvaStoneGachaButtons evaStoneGachaButton;
	[SerializeField]
	private FriendGachaButton friendGachaButton;
	[SerializeField]
	private GameObject buttonParts;
	private List<Card> cardList;

	public void SetCards(List<Card> list)
	{
		this.cardList = list;

		foreach (var card in cardList)
		{
			var icon = NGUITools.AddChild(scrollView, cardPrefab);
			icon.GetComponent<SimpleCardIcon>().SetCard(card);
			icon.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
			// RARITY_TABLE is zero-based while rarityId starts at one, so rarityId 1 reads entry
			// 0.
			icon.transform.FindChild("CardBackSprite").GetComponent<UISprite>().spriteName = "cardback_" + Card.RARITY_TABLE[card.rarityId - 1L];
		}
		
		// Buttons stay invisible until ShowButtons fades them in after the last card effect.
		buttonParts.GetComponent<UIWidget>().alpha = 0;
	}

	public void Show()
	{
		window.Show();
		float duration = 0.5f;
		foreach (Transform t in scrollView.transform)
		{
			// Colliders stay off until PlayEffect re-enables them one second after that card's
			// effect starts.
			t.GetComponent<Collider>().enabled = false;
			StartCoroutine(PlayEffect(t.gameObject, duration));
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se012", duration + 1.5f);
			// Each card starts 0.3 s after the previous one: with three cards, effects start at
			// 0.5, 0.8 and 1.1 s, duration ends at 1.4, and buttons fade in at 2.9 s.
			duration += 0.3f;
		}
		scrollView.GetComponent<UIGrid>().Reposition();
		if(CastGachaController.overCard)
		{
			StartCoroutine(ShowAlert(duration));
		}
		StartCoroutine(ShowButtons(duration + 1.5f));
	}

	private IEnumerator ShowButtons(float duration)
	{
		yield return new WaitForSeconds(duration);
		TweenAlpha.Begin(buttonParts, 0.5f, 1f);
	}

	private IEnumerator PlayEffect(GameObject card, float duration)
	{
		yield return new WaitForSeconds(duration);
		// Skips icons destroyed during the wait, such as by DestroyCards.
		if(card != null)
		{
			card.GetComponent<UIPlayTween>().Play(true);
			card.GetComponentInChildren<ParticleSystem>().Play();
			yield return new WaitForSeconds(1f);
			card.GetComponent<Collider>().enabled = true;
		}
	}

	private IEnumerator ShowAlert(float duration)
	{
		yield return new WaitForSeconds(duration + 1.5f);
		SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage("カード所持枚数を超えたのでプレゼントにおくりました。");
		SingletonMonoBehaviour<AlertPanel>.Instance.Show();
	}
	
	public void Hide()
	{
		window.Hide();
	}

	public void DestroyCards()
	{
		while(scrollView.transform.childCount > 0)
		{
			NGUITools.Destroy(scrollView.transform.GetChild(0).gameObject);
		}
	}

	public void SetEvaStoneGachaButton()
	{
		evaStoneGachaButton.Show();
		friendGachaButton.Hide();
	}

	public void SetFriendGachaButton()
	{
		friendGachaButton.Show();
		evaStoneGachaButton.Hide();
	}
}
