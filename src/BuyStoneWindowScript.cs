/*
 * Shows the stone shop, first asking for an age group when PlayerStatus.checkAge is set, and
 * otherwise requesting the list straight away with age kind 3. SelectAge posts shop/stone/list,
 * and the success handler keeps only the stones found in the ShopStone master table. It then fills
 * the grid with ShopItem instances that hold this window. Purchase either hands the stone to
 * PurchaseController or, in debug mode, posts payment/result itself. SuccessPayment refreshes the
 * stone count and notifies the listener, so SetListener must be called before a cancel or a
 * payment.
 */
using Master;
using Network;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuyStoneWindowScript : MonoBehaviour
{
    [SerializeField]
    GameObject selectProduct;
    [SerializeField]
    GameObject selectAge;
    [SerializeField]
    UILabel stoneCountLabel;
    [SerializeField]
    GameObject itemScrollView;
    [SerializeField]
    UIGrid itemGrid;
    [SerializeField]
    GameObject itemPrefab;

    /// <summary>
    /// Picks the branch in Purchase: true posts payment/result directly instead of going through
    /// PurchaseController.
    /// </summary>
    public bool isDebugMode;

    /// <summary>
    /// Used without a null check by CancelButton and SuccessPayment.
    /// </summary>
    IPurchaseEventListener listener;

    void Awake()
    {

    }

    void Start()
    {
        stoneCountLabel.text = PlayerStatus.stone + "個";

        // With checkAge false the age panel is skipped and the list is loaded as kind 3.
        if (PlayerStatus.checkAge) {
            selectAge.SetActive(true);
            selectProduct.SetActive(false);
        } else {
            SelectAge(3);
        }
    }

    public void SetListener(IPurchaseEventListener _listener)
    {
        listener = _listener;
    }

    public void CancelButton()
    {
        listener.OnCancel();
    }

    //<summary>
    //年齢認証
    //</summary>
    public void SelectAge(int ageKind)
    {
        // Only kind 3 clears checkAge, so a later Start skips the age prompt; any other kind keeps
        // the prompt for next time.
        PlayerStatus.checkAge = (ageKind != 3);
        // The loading popup is hidden by both OnSuccessGetStoneList and OnFailGetStoneList.
        SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
        ShopListParam param = new ShopListParam(ageKind);
        ApiClient client = NetworkUtil.GetClient();
        IRequest api = client.MakeRequest("shop/stone/list", param);
        api.onSuccess = OnSuccessGetStoneList;
        api.onFail = OnFailGetStoneList;
        StartCoroutine(api.Connect());
    }

    void OnSuccessGetStoneList(IDictionary response)
    {
        IDictionary shopStoneMain = (IDictionary)response["shopStoneMain"];
        IList shopStoneList = (IList)shopStoneMain["shopStoneList"];

        // Sorting by descending sort puts the stone with the highest sort value first in the grid.
        List<ShopStone> items =
            shopStoneList.Cast<IDictionary>()
                .Select(json => {
                    Response.Stone stone = new Response.Stone();
                    stone.Parse(json);
                    // Items the server lists but the loaded master table lacks are left out.
                    return Master.ShopStone.Contains(stone.shopStoneId) ? Master.ShopStone.Find(stone.shopStoneId) : null;
                })
                .Where(x => x != null)
                .OrderByDescending(x => x.sort)
                .ToList();

        selectAge.SetActive(false);
        selectProduct.SetActive(true);
        ShowItemList(items);
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }

    void OnFailGetStoneList()
    {
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }

    void ShowItemList(IList<ShopStone> items)
    {
        itemGrid.enabled = true;
        itemGrid.gameObject.SetActive(true);
        itemGrid.transform.parent.gameObject.SetActive(true);

        // アイテム表示
        foreach (var item in items) {
            // Each instance receives its ShopStone and this window as its controller.
            GameObject obj = NGUITools.AddChild(itemGrid.gameObject, itemPrefab);
            itemGrid.AddChild(obj.transform);
            obj.GetComponent<ShopItem>().SetItem(item);
            obj.GetComponent<ShopItem>().SetController(this);
        }

        // Repositioning after all children are added lays out the whole list at once, and
        // ResetPosition scrolls the view back to its start.
        itemGrid.repositionNow = true;
        itemGrid.Reposition();

        itemScrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    public void Purchase(ShopStone stone)
    {
        if (isDebugMode) {
            TestPurchase(stone);
            return;
        }
        SingletonMonoBehaviour<PurchaseController>.Instance.StartPurchase(stone);
    }

    void TestPurchase(ShopStone stone)
    {
        ApiClient client = NetworkUtil.GetClient();
        // The stone count is sent as a string in the first argument, with an empty second
        // argument.
        PaymentResultParam param = new PaymentResultParam(stone.saleStoneNum.ToString(), string.Empty);
        IRequest api = client.MakeRequest("payment/result", param);
        api.onSuccess = TestPurchaseSuccess;
        api.onFail = TestPurchaseFail;
        StartCoroutine(api.Connect());
    }

    void TestPurchaseSuccess(IDictionary response)
    {
        IDictionary verify = (IDictionary)response["verifyReceiptResult"];
        // PlayerStatus is updated from verifyReceiptResult.userStatus before SuccessPayment reads
        // PlayerStatus.stone for the label.
        PlayerStatus.UpdateByJson((IDictionary)verify["userStatus"]);
        
        FindObjectOfType<BuyStoneWindowScript>().SuccessPayment();
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }

    void TestPurchaseFail()
    {
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }

    public void SuccessPayment()
    {
        stoneCountLabel.text = string.Format("{0}個", PlayerStatus.stone);
        listener.OnSuccess();
    }
}
