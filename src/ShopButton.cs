/*
 * Opens a chosen shop dialog, or the shop page, after optional checks that the stamina or card
 * limit is not already at its maximum.
 */
using UnityEngine;

public class ShopButton : MenuButton {

    /// <summary>
    /// Chooses which shop dialog Show opens.
    /// </summary>
    public ShopWindow window;

    public bool checkStaminaMax;

    public bool checkMaxCardNumMax;

    /// <summary>
    /// Clicks do nothing here; Show is the entry point.
    /// </summary>
    public override void OnClick()
    {
    }

    public void Show()
    {
        if (!CheckCanMove()) return;
        // The chosen window is stored on ShopController before any branch, including the ones that
        // move pages.
        ShopController.autoOpenWindow = window;
        ShopController controller = FindObjectOfType<ShopController>();
        // If the shop page is already present, its dialog opens directly with no page change.
        if (controller != null)
        {
            ShowWindow(controller);
            return;
        }

        // Otherwise the shop page is opened, either through autoMove after an additive window
        // closes or directly.
        if (IsBackButton())
        {
            MainPageController.autoMove = true;
            PlayerStatus.pageStatus = PageStatus.Shop;
            CloseAdditiveWindow();
        }
        else
        {
            FindObjectOfType<MainPageController>().MoveToShop();
        }
    }

    void ShowWindow(ShopController c) {
        switch (window) { 
            case ShopWindow.BuyStone:
                c.BuyStoneButton();
                break;
            case ShopWindow.ExpandCardNum:
                c.ExpandMaxCardNumButton();
                break;
            case ShopWindow.StaminaRecovery:
                c.CureActionPointButton();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// For example, with checkStaminaMax set, stamina 50 and maxStamina 50, this shows an alert and
    /// returns false, so Show stops.
    /// </summary>
    bool CheckCanMove() {
        if (checkStaminaMax
         && PlayerStatus.stamina >= PlayerStatus.maxStamina) {
            SingletonMonoBehaviour<AlertPanel>.Instance.Show("行動力は最大です", 1.5f);
            return false;
        }

        // With checkMaxCardNumMax set, this blocks the move once maxCardNum reaches
        // maxCardExtension.
        if (checkMaxCardNumMax
         && PlayerStatus.maxCardNum >= PlayerStatus.maxCardExtension) {
            SingletonMonoBehaviour<AlertPanel>.Instance.Show("カード所持可能枚数が最大です", 1.5f);
            return false;
        }

        return true;
    }
}
