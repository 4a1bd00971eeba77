/*
 * One popup edits either the user name or the comment, depending on the changeName flag set when
 * it opens. Opening the popup clears the input and sets the hint text. DecisionButton trims the
 * input, rejects values over the limit with an alert, and otherwise sends the value to the server
 * behind a loading popup. On success, the value returned by the server is stored in PlayerStatus
 * and the window closes. On failure, only the loading popup is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class ChangeUserNameWindowController : MonoBehaviour {
  private const int MAX_NAME_LENGTH = 12;
  private const int MAX_COMMENT_LENGTH = 20;

  [SerializeField]
  private UIInput input;
  [SerializeField]
  private PopUpWindow window;
  [SerializeField]
  private UIButton button;
  [SerializeField]
  private UILabel explainLabel;

  /// <summary>
  /// When this is true a name request is sent, and when false a comment request. DecisionButton
  /// reads it, so each Show method must set it.
  /// </summary>
  private bool changeName;

  public void ShowChangeNameWindow () {
    InitWindow();
    explainLabel.text = string.Format("新しいユーザー名を入力してください({0}文字以内)",MAX_NAME_LENGTH);
    changeName = true;
    // クリア
    input.value = string.Empty;
  }

  public void ShowChangeCommentWindow () {
    InitWindow();
    explainLabel.text = string.Format("新しいコメントを入力してください({0}文字以内)",MAX_COMMENT_LENGTH);
    changeName = false;
    // クリア
    input.value = string.Empty;
  }

  private void InitWindow () {
    CheckNameLength();
    // This shows the PopUpWindow on this object, while CancelButton hides the serialized window
    // field.
    GetComponent<PopUpWindow>().Show();
  }

  public void DecisionButton () {
    // Only leading and trailing whitespace is removed, so "  ab  " is checked and sent as "ab",
    // with length 2.
    string inputText = input.value.Trim();
    // 空白文字は受け付けない
    if (changeName) {
      ChangeName(inputText);
    } else {
      ChangeComment(inputText);
    }
  }

  private void ChangeName (string inputName) {
    // For example, 13 characters against the limit of 12 shows the alert, sends no request and
    // leaves the window open.
    if (inputName.Length > MAX_NAME_LENGTH) {
      SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage(
      string.Format("名前は{0}文字以内で入力してください", MAX_NAME_LENGTH));
      SingletonMonoBehaviour<AlertPanel>.Instance.Show();
      return;
    }
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
    DefaultParam param = new DefaultParam();
    param.AddParam(
    new StringParam<string>("userName", inputName));
    ApiClient client = NetworkUtil.GetClient();
    IRequest request = client.MakeRequest("option/result", param, true);
    // Both callbacks are assigned before Connect starts, so the response is routed back to this
    // window.
    request.onSuccess = OnSetName;
    request.onFail = OnFailSet;
    StartCoroutine(request.Connect());
  }

  private void ChangeComment (string inputComment) {
    if (inputComment.Length > MAX_COMMENT_LENGTH) {
      SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage(
      string.Format("コメントは{0}文字以内で入力してください", MAX_COMMENT_LENGTH));
      SingletonMonoBehaviour<AlertPanel>.Instance.Show();
      return;
    }
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
    DefaultParam param = new DefaultParam();
    param.AddParam(
    new StringParam<string>("comment", inputComment));
    ApiClient client = NetworkUtil.GetClient();
    IRequest request = client.MakeRequest("option/comment", param, true);
    request.onSuccess = OnSetComment;
    request.onFail = OnFailSet;
    StartCoroutine(request.Connect());
  }

  /// <summary>
  /// The stored name comes from response["option"]["userName"], so it reflects the server's value
  /// rather than the typed text.
  /// </summary>
  private void OnSetName (IDictionary response) {
    IDictionary optionDictionary = (IDictionary)response["option"];
    PlayerStatus.playerName = (string)optionDictionary["userName"];
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    SingletonMonoBehaviour<AlertPanel>.Instance.Show("新しい名前を設定しました");
    // Only a name change refreshes the header, and the comment success handler does not.
    SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();
    CancelButton();
  }

  private void OnSetComment (IDictionary response) {
    IDictionary optionDictionary = (IDictionary)response["option"];
    PlayerStatus.comment = (string)optionDictionary["comment"];
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    SingletonMonoBehaviour<AlertPanel>.Instance.Show("新しいコメントを設定しました");
    CancelButton();
  }

  /// <summary>
  /// On failure the window stays open with its input, so the user can retry.
  /// </summary>
  private void OnFailSet () {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  public void CancelButton () {
    window.Hide();
  }

  /// <summary>
  /// Only emptiness after trimming is checked here, and length limits are enforced in
  /// DecisionButton.
  /// </summary>
  public void CheckNameLength () {
    string inputText = input.value.Trim();
    if (inputText.Length == 0) {
      button.isEnabled = false;

    } else {
      button.isEnabled = true;
    }
  }

}
