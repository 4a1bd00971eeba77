/*
 * Shop page that fades in and out and opens popup windows under shopPage. Show refreshes the stone
 * count, fades in and may open a window requested through the static autoOpenWindow. The button
 * handlers load a window prefab from Resources. The stamina and card-slot handlers show an alert
 * instead when already at the limit. The window field holds the latest window, which CloseWindow
 * hides and destroys, and the purchase listener callbacks end there too.
 */
using Master;
using Network;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopController : SubMenuController, IPurchaseEventListener
{

    [SerializeField]
    private GameObject shopPage;

    [SerializeField]
    private UILabel stoneCount;

    /// <summary>
    /// Only the most recently opened window is kept, and CloseWindow acts on that one.
    /// </summary>
    private GameObject window;

    private TweenAlpha shopPageTweenAlpha;

    /// <summary>
    /// Set from outside before Show; AutoOpenWindow consumes it once and resets it to NoWindow.
    /// </summary>
    public static ShopWindow autoOpenWindow;

    private void Awake()
    {
        shopPageTweenAlpha = shopPage.GetComponent<TweenAlpha>();
    }

    public override void Show(){
        page = shopPage;
        ActivePage();

        stoneCount.text = string.Format("{0}個", PlayerStatus.stone);
        // Removing the handler that Hide added keeps a finished fade-in from deactivating the
        // page.
        EventDelegate.Remove(shopPageTweenAlpha.onFinished, InactivePage);
        shopPageTweenAlpha.PlayForward();

        AutoOpenWindow();
	}

    public override void Hide()
    {
        // The page deactivates only after the reverse fade finishes, not at once.
        EventDelegate.Add(shopPageTweenAlpha.onFinished, InactivePage);
        shopPageTweenAlpha.PlayReverse();
    }

    public override void MoveToShop(){ }

    private void AutoOpenWindow()
    {
        switch (autoOpenWindow)
        {
            case ShopWindow.BuyStone:
                BuyStoneButton();
                break;
            case ShopWindow.ExpandCardNum:
                ExpandMaxCardNumButton();
                break;
            case ShopWindow.StaminaRecovery:
                CureActionPointButton();
                break;
        }
        // Reset so the same window does not reopen on the next Show.
        autoOpenWindow = ShopWindow.NoWindow;
    }

    public void BuyStoneButton()
    {
        SingletonMonoBehaviour<PurchaseController>.Instance.EndCheckPayment();
        // While a purchase is still pending, the receipt recheck window is shown instead, and no
        // purchase listener is attached.
        if (PurchaseDataHolder.InPurchase())
        {
            GameObject prefab = Resources.Load("Prefabs/Menu/Shop/RecheckReceiptWindow") as GameObject;

            window = NGUITools.AddChild(shopPage, prefab);
            window.GetComponent<PopUpWindow>().Show();
        }
        else
        {
            GameObject prefab = Resources.Load("Prefabs/Menu/Shop/BuyStoneWindow") as GameObject;

            window = NGUITools.AddChild(shopPage, prefab);
            window.GetComponent<PopUpWindow>().Show();

            BuyStoneWindowScript cntl = window.GetComponent<BuyStoneWindowScript>();
			cntl.SetListener(this);
        }
    }

    public void ExpandMaxCardNumButton()
    {
        // The alert also shows when the current count already exceeds the extension limit.
        if (PlayerStatus.maxCardNum >= PlayerStatus.maxCardExtension)
        {
            AlertPanel.Instance.SetMessage("所持可能カード枠が最大です");
            AlertPanel.Instance.Show();
            return;
        }

        GameObject prefab = Resources.Load("Prefabs/Menu/Shop/ExpandMaxCardNumWindow") as GameObject;
        InitWindow(prefab);
    }

    public void CureActionPointButton()
    {
        // Stamina at or above the maximum counts as full.
        if (PlayerStatus.stamina >= PlayerStatus.maxStamina)
        {

            AlertPanel.Instance.SetMessage("行動力が最大です");
            AlertPanel.Instance.Show();
            return;
        }

        GameObject prefab = Resources.Load("Prefabs/Menu/Shop/CureActionPointWindow") as GameObject;
        InitWindow(prefab);
    }

    public void CureButtlePointButton()
    {
        GameObject prefab = Resources.Load("Prefabs/Menu/Shop/CureBattlePointWindow") as GameObject;
        InitWindow(prefab);
    }

    private void InitWindow(GameObject prefab)
    {
        window = NGUITools.AddChild(shopPage, prefab);
        window.GetComponent<PopUpWindow>().Show();
    }

    public void CloseWindow()
    {
        window.GetComponent<PopUpWindow>().Hide();
        stoneCount.text = string.Format("{0}個", PlayerStatus.stone);
        // Requires a window to have been opened first; the object is destroyed 0.2 seconds after
        // its hide starts.
        Destroy(window, 0.2f);
        // When autoMove is set, the main page returns to PlayerStatus.pageStatus after closing.
        if(MainPageController.autoMove){
            FindObjectOfType<MainPageController>().MoveToSubmenu(PlayerStatus.pageStatus);
        }
    }

    #region IPurchaseEventListener 実装
    public void OnCancel()
    {
        this.CloseWindow();
    }

    public void OnSuccess()
    {
        AlertPanel.Instance.Show(String.Format("エヴァストーンを増やしました"));
        HeaderController.Instance.UpdateHeaderInfo();
        this.CloseWindow();
    }
    #endregion IPurchaseEventListener 実装

}
