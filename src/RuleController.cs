/*
 * Rules page that toggles its page and opens external documents in the system browser through the
 * two button handlers.
 */
using UnityEngine;

public class RuleController : SubMenuController {

	[SerializeField] GameObject rulePage;

	public override void Show()
	{
		page = rulePage;
		ActivePage();
	}

	public override void Hide()
	{
		InactivePage();
	}

	/// <summary>
	/// Overridden as a no-op, so choosing the rules menu while it is already open does nothing.
	/// </summary>
	public override void MoveToRule ()
	{
	}





	public void OpenUrl(string url)
	{
		Application.OpenURL (url);
	}

	public void TOSButton()
	{
		OpenUrl("http://eva.example/terms_android");
	}

	public void TheSpecifiedCommercialTransactionActButton()
	{
		OpenUrl("http://eva.example/transaction_android");
	}

}
