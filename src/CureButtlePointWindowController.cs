/*
 * Shop popup for restoring battle points with stones. Unlike the stamina window it sends no
 * request: CureButton shows the alert, takes one stone locally, refreshes the stone label and
 * swaps the button for the max label.
 */
using UnityEngine;

public class CureButtlePointWindowController : MonoBehaviour {

  [SerializeField]
  private UILabel haveStoneNum;
  [SerializeField]
  private GameObject cureButtlePointButton;
  [SerializeField]
  private PopUpWindow alert;
  [SerializeField]
  private PopUpWindow popUpWindow;
  [SerializeField]
  private GameObject maxButtlePointLabel;

  private ShopController shopController;
  private bool maxButtlePoint;

  private void Awake () {
    haveStoneNum.text = string.Format("{0}個", PlayerStatus.stone);
    shopController = FindObjectOfType<ShopController>();
    
    maxButtlePoint = false;
    CheckActionPoint();
  }

  public void CureButton () {
    alert.ShowAndAutoHide(2.0f);
    popUpWindow.HideAndAutoShowBG(2.0f);

    // ここで状態更新
    PlayerStatus.stone--;
    haveStoneNum.text = string.Format("{0}個", PlayerStatus.stone);

    maxButtlePoint = true;
    CheckActionPoint();
  }

  public void CancelButton () {
    shopController.CloseWindow();
  }

  /// <summary>
  /// The button and the max label are always set to opposite states from the maxButtlePoint flag.
  /// </summary>
  private void CheckActionPoint () {
    bool isMax = isMaxButtlePoint();
    cureButtlePointButton.SetActive(!isMax);
    maxButtlePointLabel.SetActive(isMax);
  }

  private bool isMaxButtlePoint () {
    return maxButtlePoint;
  }
}
