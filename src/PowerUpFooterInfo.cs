/*
 * Switches the footer between a single status message and the experience-and-gold view: each
 * message method shows its text and hides gold and experience, while ShowGetExpAndUserGold does
 * the reverse.
 */
using UnityEngine;

public class PowerUpFooterInfo : MonoBehaviour
{
	[SerializeField]
	private GoldLabel gold;
	[SerializeField]
	private UILabel getExpLabel;
	[SerializeField]
	private UILabel message;

	public void ShowSelectBaseMessage()
	{
		ActiveMessage();
		message.text = "強化ベースカード選択";
	}
	
	public void ShowSelectMaterialMessage()
	{
		ActiveMessage();
		message.text = "素材カード選択";
	}

	public void ShowPowerupCompleteMessage() {
		ActiveMessage();
		message.text = "強化完了";
	}
	
	public void ShowGetExpAndUserGold(int exp, int cost)
	{
		gold.Show(cost);
		getExpLabel.alpha = 1f;
		getExpLabel.text = string.Format("EXP {0}", exp);
		message.alpha = 0;
	}

	private void ActiveMessage()
	{
		message.alpha = 1f;
		gold.Hide();
		getExpLabel.alpha = 0;
	}

}
