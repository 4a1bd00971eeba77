/*
 * Shop popup that spends stones to refill stamina. The request goes to the server, and on success
 * the local stone count drops by 5, stamina is set to its maximum, and the header and stone label
 * refresh. The cure button is then swapped for the max label. maxActionPoint starts false on each
 * Awake, so the button shows whenever the window is created, whatever the current stamina.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class CureActionPointWindowController : MonoBehaviour {

  // ストーンで行動 P回復させるボタンを押した際の挙動
  // 所持ストーンを5 減らす、AP回復

  [SerializeField]
  private UILabel haveStoneNum;
  [SerializeField]
  private GameObject cureActionPointButton;
  [SerializeField]
  private PopUpWindow alert;
  [SerializeField]
  private PopUpWindow popUpWindow;
  [SerializeField]
  private GameObject maxActionPointLabel;

  private ShopController shopController;
  private bool maxActionPoint;

  private void Awake () {
    haveStoneNum.text = string.Format("{0}個", PlayerStatus.stone);
    shopController = FindObjectOfType<ShopController>();
    
    maxActionPoint = false;
    CheckActionPoint();
  }

  public void CureButton () {
    StartCoroutine(RecoveryStamina());
  }

  private IEnumerator RecoveryStamina () {
    ApiClient client = NetworkUtil.GetClient();
    IRequest request = client.MakeRequest("shop/recovery/stamina", true);
    request.onSuccess = RecoverySuccess;
    request.onFail = RecoveryFalse;
    yield return StartCoroutine(request.Connect());
  }

  private void RecoverySuccess (IDictionary response) {
    alert.ShowAndAutoHide(2.0f);
    popUpWindow.HideAndAutoShowBG(2.0f);
    // ここで状態更新
    PlayerStatus.stone -= 5;
    PlayerStatus.stamina = PlayerStatus.maxStamina;
    SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();

    haveStoneNum.text = string.Format("{0}個", PlayerStatus.stone);

    maxActionPoint = true;
    CheckActionPoint();
  }

  /// <summary>
  /// A failure changes no UI, so the cure button stays visible.
  /// </summary>
  private void RecoveryFalse () {
  }

  public void CancelButton () {
    shopController.CloseWindow();
  }

  /// <summary>
  /// Either the button or the max label is visible, never both.
  /// </summary>
  private void CheckActionPoint () {
    if (isMaxActionPoint()) {
      cureActionPointButton.SetActive(false);
      maxActionPointLabel.SetActive(true);
    } else {
      cureActionPointButton.SetActive(true);
      maxActionPointLabel.SetActive(false);
    }
  }

  private bool isMaxActionPoint () {
    return maxActionPoint;
  }
}
