/*
 * One entry in the stone purchase list. SetItem fills its labels and sprites from a master shop
 * item, and a click passes that item to the controller given by SetController, which must be set
 * first.
 */
using System;
using UnityEngine;

public class ShopItem : MonoBehaviour {

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private UISprite itemNum;

    [SerializeField]
    private UISprite specialItemNum;

    [SerializeField]
    private UISprite lastOne;
    
    private BuyStoneWindowScript controller;

    private Master.ShopStone item;

	public void SetItem(Master.ShopStone item){
        this.item = item;
        nameLabel.text = item.itemName;
        description.text = String.Format("¥{0}", item.price);
        // graphicId 2 shows the last-one badge and the special sprite, and 1 shows the regular
        // sprite; any other value hides all three.
        lastOne.gameObject.SetActive(item.graphicId == 2);
        itemNum.gameObject.SetActive(item.graphicId == 1);
        specialItemNum.gameObject.SetActive(item.graphicId == 2);
        // Sprite names embed the stone count, so 50 gives shop_evaStone_50 and
        // shop_evaStone_special50.
        itemNum.spriteName = String.Format("shop_evaStone_{0}", item.saleStoneNum);
        specialItemNum.spriteName = String.Format("shop_evaStone_special{0}", item.saleStoneNum);
    }

    public void SetController(BuyStoneWindowScript cntl)
    {
        controller = cntl;
    }

    void OnClick()
    {
		this.controller.Purchase(this.item);
    }
}
