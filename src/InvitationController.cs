/*
 * Shows the player's invite code in a popup and shares it. Show requests invite/main and opens the
 * popup; the reply fills inviteCode, the code label, and the success and remaining counts. The
 * copy and share buttons all use inviteCode, so until that reply arrives the shared messages carry
 * no code, since string.Format renders null as empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//招待ウィンドウ操作スクリプト
public class InvitationController : MonoBehaviour
{
	//ウィンドウ出す時に送られてくるコードをInvitationControllerにセットして
	//コピーボタンでLabelからとれる？
	//共有はInvitationControllerのコードとURLを送る

	#region SerializeField
	[SerializeField]
	private PopUpWindow popUpWindow;
	[SerializeField]
	private TweenPosition tweenPosition;
	[SerializeField]
	private GameObject errorParts;
	[SerializeField]
	private GameObject successParts;
	[SerializeField]
	private UILabel idLaebl;
	[SerializeField]
	private UILabel explainLabel;
	#endregion
	/// <summary>
	/// Set only by OnGetInviteId; it stays null if the request fails.
	/// </summary>
	private string inviteCode;

	//クリップボードへコピー
	public void ClipId ()
	{
		UniPasteBoard.SetClipBoardString (inviteCode);
		SingletonMonoBehaviour<AlertPanel>.Instance.Show ("クリップボードにコピーしました");
	}

	public void Show ()
	{
		GetInviteId ();
		popUpWindow.Show ();
	}

	public void Hide ()
	{
		popUpWindow.Hide ();
	}

	private void GetInviteId ()
	{
		SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();
		Network.ApiClient client = Network.NetworkUtil.GetClient ();
		Network.IRequest request = client.MakeRequest ("invite/main", true);
		request.onSuccess = OnGetInviteId;
		request.onFail = OnFailGetInviteId;
		StartCoroutine (request.Connect ());
	}
	
	void OnGetInviteId (IDictionary response)
	{
		IDictionary responseInviteMain = (IDictionary) response["inviteMain"];
		// ToString accepts the code whatever JSON type it arrives as.
		inviteCode = responseInviteMain ["userCode"].ToString ();
		long inviteSuccessNum = (long)responseInviteMain ["inviteSuccessNum"];
		long inviteRestNum = (long)responseInviteMain ["inviteRestNum"];
		idLaebl.text = inviteCode;
		explainLabel.text = string.Format ("{0}人招待成功\nあと{1}人招待可能", inviteSuccessNum, inviteRestNum);
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
	}

	void OnFailGetInviteId ()
	{
		SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
	}

	/// <summary>
	/// The address that GetInviteMessage appends to every share message.
	/// </summary>
	private const string INVITE_URI = "http://eva.example/";

	//ラインでシェア
	public void LineButton ()
	{
		string message = GetInviteMessage ();
		// The message is escaped as UTF-8 and appended to the LINE share address.
		Application.OpenURL ("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL (message, System.Text.Encoding.UTF8));
	}

	//ツイッターでシェア
	public void TwitterButton ()
	{
		// The hashtag is added before escaping, so it is encoded along with the rest of the text.
		string message = GetInviteMessage () + " #バトエヴァ";
		Application.OpenURL ("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL (message));
	}

	//メールで送る
	public void MailButton ()
	{
		string title = "バトエヴァ招待コード";
		string message = GetInviteMessage ();
		Application.OpenURL (string.Format ("mailto:?subject={0}&body={1}", WWW.EscapeURL (title), WWW.EscapeURL (message)));
	}

	//招待メッセージを作って返す
	private string GetInviteMessage ()
	{
		return string.Format ("エヴァのゲームアプリ「バトエヴァ」やってるよ！爽快感のあるリアルタイムバトルを一緒に楽しもう！ 【招待ID:{0}】 {1}", inviteCode, INVITE_URI);
	}

	public void FaceBookButton ()
	{
		// Opens the bare fb: scheme without the invite message or code.
		Application.OpenURL ("fb:");
	}
}
