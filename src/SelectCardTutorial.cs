/*
 * Starter-card step of the tutorial. Show opens the info window. OKButton hides it and fills the
 * scroll view with one character image per cardIds entry, tagging each child with its card id
 * through ValueHolder. Each centering refreshes the icon, name and arrows. SelectCardButton opens
 * a detail window for the centered card. DecisionCard sends that card's key to "tutorial/card",
 * and the reply's tutorialId decides whether the whole tutorial ends or the invite step follows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Network;
using System.Linq;

public class SelectCardTutorial : MonoBehaviour
{
	[SerializeField]GameObject selectCardField;
	[SerializeField]GameObject infoWindow;
	[SerializeField]GameObject cardSelecter;
	[SerializeField]SimpleCardIcon icon;
	[SerializeField]GameObject scrollView;
	[SerializeField]GameObject characterPrefab;
	[SerializeField]UILabel characterName;
	[SerializeField]UIButton preButton;
	[SerializeField]UIButton nextButton;
	
	[SerializeField]PopUpWindow detailWindow;	//! カードの詳細を出すウィンドウ
	[SerializeField]CardStatusRenderer cardStatusRenderer;	//! カードのステータスを表示する
	[SerializeField]UILabel cardCostLabel;			//! カードのコストラベル
	[SerializeField]CardSkillRenderer skillRenderer;		//! カードのスキルレンダラー
	[SerializeField]SimpleCardIcon detailIcon;			//! カードの詳細画面で表示する
	[SerializeField]MemberSkillCondition mSkillCondition;
	[SerializeField]LeaderSkillCondition lSkillCondition;

	/// <summary>
	/// The keys are what the server receives. FIRST_KEY and LAST_KEY mark the ends of the strip for
	/// the arrow buttons.
	/// </summary>
	const string FIRST_KEY = "1";
	const string LAST_KEY = "3";
	
	/// <summary>
	/// Maps each key sent to the server to the master card id shown. Ids must be distinct, because
	/// DecisionCard finds the key by looking up the id.
	/// </summary>
	Dictionary<string,int> cardIds = new Dictionary<string, int>(){
		{FIRST_KEY,43},
		{"2",46},
		{LAST_KEY,50},
	};
	
	
	IEnumerator Start(){
		yield return null;
	}
	
	public void Show(){
		selectCardField.SetActive(true);
		infoWindow.SetActive(true);
		cardSelecter.SetActive(false);
	}
	
	public void Hide(){
		selectCardField.SetActive(false);
	}
	
	public void OKButton(){
		infoWindow.SetActive(false);
		InitCardSelector();
	}
	
	void InitCardSelector(){
		cardSelecter.SetActive(true);
		
		foreach(int id in cardIds.Values){
			GameObject go = NGUITools.AddChild(scrollView, characterPrefab);
			// The id travels on the child itself, so later handlers read the card from whichever
			// object is centered.
			go.AddComponent<ValueHolder>().intValue = id;
			Texture tex = TextureHolder.GetCharacter(id, false);
			go.GetComponent<UITexture>().mainTexture = tex;
		}
		UICenterOnChild centerOnChild = scrollView.GetComponent<UICenterOnChild>();
		// Layout runs before Recenter so centering uses the final grid positions.
		scrollView.GetComponent<UIGrid>().Reposition();
		
		// The callback is set before Recenter, so the first centering already fills the icon, name
		// and arrows.
		centerOnChild.onCenter = ChangeCenter;
		centerOnChild.Recenter();
	}
	
	void ChangeCenter(GameObject newCenteredObject){
		int cardId = newCenteredObject.GetComponent<ValueHolder>().intValue;
		// The card is rebuilt from master data on every centering.
		Card card = new Card(JsonDataCollection<Master.Card>.Find(cardId));
		icon.SetCard(card);
		characterName.text = card.name;
		UpdateArrow(newCenteredObject.GetComponent<ValueHolder>().intValue);
	}
	
	void UpdateArrow(int centerId)
	{
		preButton.gameObject.SetActive(true);
		nextButton.gameObject.SetActive(true);
		// Example: with 43 centered the previous arrow is hidden; with 50 the next arrow; with 46
		// both stay visible.
		if(cardIds[FIRST_KEY] == centerId){
			preButton.gameObject.SetActive(false);
		}
		if(cardIds[LAST_KEY] == centerId){
			nextButton.gameObject.SetActive(false);
		}
			
	}
	
	/// <summary>
	/// Centers on the child before the current one; on the first child previous is still null.
	/// </summary>
	public void PreviousButton(){
		UICenterOnChild centerOnChild = scrollView.GetComponent<UICenterOnChild>();
		Transform previous = null;
		foreach (Transform child in scrollView.transform)
        {
            if (child.gameObject == centerOnChild.centeredObject)
            {
                centerOnChild.CenterOn(previous);
			    return;
            }
            previous = child;
        }
	}
	
	public void NextButton(){
		UICenterOnChild centerOnChild = scrollView.GetComponent<UICenterOnChild>();
		bool isNext = false;
		// The flag is set at the centered child, and the loop centers the child after it. If the
		// last child is centered the loop ends with no change.
		foreach (Transform child in scrollView.transform)
        {
            if (isNext)
            {
				centerOnChild.CenterOn(child);
			    return;
            }
            else if (child.gameObject == centerOnChild.centeredObject)
            {
                isNext = true;
            }
        }
	}
	
	public void SelectCardButton()
	{
		// Requires a centered object. The choice is stored in PlayerStatus before the server
		// confirms it.
		int cardId =  scrollView.GetComponent<UICenterOnChild>().centeredObject.GetComponent<ValueHolder>().intValue;
		PlayerStatus.myPageCardId = cardId;
		
		Card card = new Card(JsonDataCollection<Master.Card>.Find(cardId));
		cardStatusRenderer.SetCard( card );
		cardCostLabel.text = card.cost.ToString();
		skillRenderer.SetCard(card);
		detailIcon.SetCard(card);
		detailWindow.Show();
		mSkillCondition.SetSkill(JsonDataCollection<Master.MemberSkill>.Find(card.memberSkillId));
		lSkillCondition.SetSkill(JsonDataCollection<Master.LeaderSkill>.Find(card.leaderSkillId));
	}
	
	public void ReSelectButton()
	{
		detailWindow.Hide();
	}
	
    public void DecisionCard()
    {
        int cardId = scrollView.GetComponent<UICenterOnChild>().centeredObject.GetComponent<ValueHolder>().intValue;
        // Reverse lookup: id 46 gives key "2". First throws if no entry has the id.
        string key = cardIds.First(e => e.Value == cardId).Key;
		
		PopUpLoading.Instance.Show();
        ApiClient client = NetworkUtil.GetClient();
		DefaultParam param = new DefaultParam();
		param.AddParam(new StringParam<string>("selectCardNo", key.ToString()));
        IRequest request = client.MakeRequest("tutorial/card", param);
        request.onSuccess = OnSelectCardSuccess;
        request.onFail = OnSelectCardFail;
        StartCoroutine(request.Connect());
    }
	
	void OnSelectCardSuccess(IDictionary response){
		IDictionary tutorialResult = (IDictionary)response["tutorialResult"];
		IDictionary tutorial = (IDictionary)tutorialResult["tutorial"];
		int tutorialId = (int)(long)tutorial["tutorialId"];
		// 10 matches END_TUTORIAL in TutorialController. The loading popup stays up here, because
		// EndTutorial goes on to log in and change scene.
		if(tutorialId == 10){
			TutorialController.Instance.EndTutorial();
		}
		else {
			// Any other id hides the popup and moves to the invite step.
			PopUpLoading.Instance.Hide();
			(FindObjectOfType (typeof(TutorialManager)) as TutorialManager).EndCardTutorial ();
		}
	}
	
	void OnSelectCardFail(){
		PopUpLoading.Instance.Hide();
	}
}
