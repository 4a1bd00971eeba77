/*
 * Runs the card detail window, which is loaded additively. The opener stores a DetailController in
 * the static tmpController before the scene loads, and Awake hands that controller this window so
 * it can fill the view and set up buttons. isShow stays true while the window is open, which makes
 * icons ignore further presses. The window forwards my-page and screen-touch actions to the
 * current detail controller.
 */
using UnityEngine;

public class CardDetailController : SingletonMonoBehaviour<CardDetailController>
{
	public static DetailController tmpController;
	public static bool isShow;

	[SerializeField]
	private GameObject windowRoot;
	[SerializeField]
	public UITexture characterTexture;
	[SerializeField]
	public CardInformationController cardInformationController;
	[SerializeField]
	public TweenAlpha cardInformationTweenAlpha;
	[SerializeField]
	public PopUpWindow alert;
	[SerializeField]
	private GameObject setMypageButton;
	[SerializeField]
	private UISprite cardInfoSprite;
	[SerializeField]
	public CardIconBase icon;
	[SerializeField]
	public GameObject setMyPageButton;
	[SerializeField]
	public GameObject levelInfo;
	
	private DetailController controller;
	
	void Awake ()
	{
		// tmpController must be set before this scene loads, because it is read only here.
		SetCard(tmpController);
	}
	
	public void SetCard(DetailController controller)
	{
		isShow = true;
		this.controller = controller;
		controller.SetCard(this);
		controller.InitButtons();
	}
	
	public void BackButton()
	{
		isShow = false;
		// isShow is cleared before the root is destroyed so that icons can open a new detail
		// window again.
		Destroy(windowRoot);
	}
	
	/// <summary>
	/// Relabels the button, turns it red and disables it so the card cannot be set a second time.
	/// </summary>
	public void ChangeMyPageSetButton ()
	{
		setMypageButton.GetComponentInChildren<UILabel>().text = "マイページ表示中";
		setMypageButton.GetComponentInChildren<UILabel>().color = Color.red;
		setMypageButton.GetComponent<UIButton>().isEnabled = false;
	}
	
	public void SetCardToMyPage()
	{
		if ( controller != null )
		{
			controller.SetCardToMyPage();
		}
	}
	
	public void TouchScreen ()
	{
		if ( controller != null )
		{
			controller.TouchScreen();
		}
	}
}
