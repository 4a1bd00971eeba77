/*
 * Shop popup that raises the card limit. ExecuteExpand sends the extension request behind a
 * loading popup. On success the handler records the old limit, takes 5 stones, adds 5 slots,
 * resizes the card icon grid, and refreshes the labels and the header. Cancel repositions the grid
 * before closing the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpandMaxCardNumWindowController : MonoBehaviour {

  [SerializeField]
  private UILabel maxCardNum;
  [SerializeField]
  private UILabel stoneNum;
  [SerializeField]
  private UILabel beforeCardNum;
  [SerializeField]
  private UILabel afterCardNum;
  [SerializeField]
  private PopUpWindow alert;
  [SerializeField]
  private PopUpWindow popUpWindow;

  private ShopController shopController;

  private void Awake () {
    UpdateWindowInfo();
    shopController = FindObjectOfType<ShopController>();
  }

  public void ExecuteExpand () {
    StartCoroutine(ExpandMaxCardNum());
  }

  private IEnumerator ExpandMaxCardNum () {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
    Network.ApiClient client = Network.NetworkUtil.GetClient();
    Network.IRequest request = client.MakeRequest("shop/card/extension", true);
    request.onSuccess = ExpandSuccess;
    request.onFail = ExpandFail;
    yield return StartCoroutine(request.Connect());
  }

  private void ExpandSuccess (IDictionary response) {
    alert.ShowAndAutoHide(1.5f);
    popUpWindow.HideAndAutoShowBG(1.5f);

    // This must run before the increment. For example, a limit of 50 gives "50枚" here, "55枚"
    // after, and a grid of 56 icons.
    beforeCardNum.text = string.Format("{0}枚", PlayerStatus.maxCardNum);
    PlayerStatus.stone -= 5;
    PlayerStatus.maxCardNum += 5;
    FindObjectOfType<CardIconHolder>().AdjustIconNum(PlayerStatus.maxCardNum + 1);

    afterCardNum.text = string.Format("{0}枚",PlayerStatus.maxCardNum);

    // This refreshes the current-maximum and stone labels so they show the new values.
    UpdateWindowInfo();
    FindObjectOfType<HeaderController>().UpdateHeaderInfo();
    // The loading popup opened in ExpandMaxCardNum is closed either here or in ExpandFail.
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  private void ExpandFail () {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  public void CancelButton () {
    FindObjectOfType<CardIconHolder>().RepositionCardGrid();
    shopController.CloseWindow();
  }

  private void UpdateWindowInfo () {
    maxCardNum.text = string.Format("現在最大所持数 {0}", PlayerStatus.maxCardNum);
    stoneNum.text = string.Format("{0}個", PlayerStatus.stone);
  }
}
