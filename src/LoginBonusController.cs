/*
 * Fills the login bonus popup and closes it into the news web view. SetLoginBonus adds one icon
 * under each slot of itemContainer, taking the master details in the same order. On today's slot
 * it plays the get animation, the delayed stamp effects and a sound. Hide stops those animations
 * and the particle, then calls the inherited ShowWebView and SetBackGround.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginBonusController : APIWebViewButton
{
	const string INFO_URL = "webview/news/list";
	#region SerializeField

	[SerializeField]
	private GameObject itemContainer;

	[SerializeField]
	private GameObject itemIconPrefab;
	[SerializeField]
	private ParticleSystem loginBonusParticle;
	[SerializeField]
	private GameObject stampEffect;
	[SerializeField]
	private GameObject starEffect;

	[SerializeField]
	private LoginBonusItem todayBonus;
	[SerializeField]
	private UILabel message;
	#endregion

	public void SetLoginBonus (Response.LoginBonus bonus)
	{
		// details must have at least as many entries as itemContainer has slots, or the indexing
		// below throws.
		List<Master.LoginBonusDetail> details = Master.LoginBonusDetail.GetLoginBonuses ((int)bonus.loginBonusId);
		var i = 0;
		foreach (Transform t in itemContainer.transform) {
			Master.LoginBonusDetail detail = details [i];
			GameObject child = NGUITools.AddChild (t.gameObject, itemIconPrefab);
			LoginBonusItem item = child.GetComponent<LoginBonusItem> ();
			// Days before bonusDay are marked as received. With bonusDay 3, slots 0 to 2 are
			// marked and slot 2 is today.
			item.SetItem (detail, bonus.bonusDay > i);
			item.SetDayLabel (string.Format ("{0}日目", (i + 1)));

			//初回ログインで押された場合
			if (bonus.bonusDay - 1 == i) {
				//アニメーションを流す
				todayBonus.SetItem (detail, false);
				// PlayGetAnimation hides today's received mark again while its effect plays.
				item.PlayGetAnimation ();
				StartCoroutine (AddEffect (child, 0.5f));
				//文言を変更
 

				message.text = CreateMessage (detail);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se031", 0.7f);
			}

			i++;
		}
	}

	//スタンプエフェクトのディレイ
	IEnumerator AddEffect (GameObject icon, float delay)
	{
		// The stamp appears 0.5 s after today's icon, and the star particle follows 0.2 s later.
		yield return new WaitForSeconds (delay);
		NGUITools.AddChild (icon, stampEffect).transform.localScale = Vector3.one * 1.4f;
		yield return new WaitForSeconds (0.2f);
		NGUITools.AddChild (icon, starEffect).GetComponent<ParticleSystem> ().Play ();
	}

	// 表示
	public void Show ()
	{
		GetComponent<PopUpWindow> ().Show ();
	}

	// ウィンドウを閉じるときのやつ
	public void Hide ()
	{
		GetComponent<PopUpWindow> ().Hide ();


		//アニメーションを止める
		foreach (Transform t in itemContainer.transform) {
			// Takes the first child of each slot, so SetLoginBonus must have run first.
			GameObject child = t.transform.GetChild (0).gameObject;
			child.GetComponent<LoginBonusItem> ().StopGetAnimation ();
		}

		loginBonusParticle.Stop ();

		ShowWebView(INFO_URL);
		//背景変更処理
		SetBackGround("index_Info", "indexBG_orange");
	}

	private string CreateMessage (Master.LoginBonusDetail bonus)
	{
		PresentState detailType = (PresentState)bonus.rewardType;
		// Reward types without a case return an empty message.
		string addMessage = string.Empty;
 
		switch (detailType) {
		case PresentState.Card:
			addMessage = string.Format ("{0}\n{1}枚", Master.Card.Find (bonus.rewardId).cardName, bonus.rewardNum);
			break;
		case PresentState.FriendPoint:
			addMessage = string.Format ("フレンドポイント\n{0}FP", bonus.rewardNum);
			break;
		case PresentState.Money:
			addMessage = string.Format ("ゴールド\n{0}G", bonus.rewardNum);
			break;
		case PresentState.Stone:
			addMessage = string.Format ("エヴァストーン\n{0}個", bonus.rewardNum);
			break;
		default:
			break;
		}
		return addMessage;
	}
}
