/*
 * Requests a draw result from the server for a gacha id and turns the response into shared static
 * state for the draw animation and result screens. Gacha clears old result cards, shows the
 * loading popup and starts the request coroutine, and either callback hides the popup. On success
 * the drawn cards fill getCardList and GachaEffectController's rarity statics, and the user's new
 * cards join PlayerStatus.cardList. It then sets overCard and loads the gacha scene additively.
 */
using UnityEngine;
using Network;
using System.Collections;
using System.Collections.Generic;

public class CastGachaController : MonoBehaviour
{
    [SerializeField]
    private MultiResultWindow resultWindow;

    private int gachaId;
    public static List<Card> getCardList;
    public static bool overCard;

    public void Gacha(int id)
    {
        // Kept for OnGachaResult, which runs later and uses it to clear the first-draw flags.
        gachaId = id;

        resultWindow.DestroyCards();
        // Reset on every draw so an earlier overflow does not carry over.
        overCard = false;
        SingletonMonoBehaviour<PopUpLoading>.Instance.Show();

        ApiClient client = NetworkUtil.GetClient();
        DefaultParam param = new DefaultParam();
        param.AddParam(new StringParam<int>("gachaId", gachaId));
        IRequest request = client.MakeRequest("gacha/result", param, true);
        request.onSuccess = new OnSuccessCallBack(OnGachaResult);
        request.onFail = new OnFailCallBack(OnFailGacha);
        StartCoroutine(request.Connect());
    }

    private static void OnFailGacha()
    {
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }

    private void OnGachaResult(IDictionary response)
    {
        // Ids 1 and 2 clear GachaPageController's first single and first multi stone flags; other
        // ids leave both.
        if (gachaId == 1)
        {
            GachaPageController.isFirstSingleEvaStoneGacha = false;
        }
        else if (gachaId == 2)
        {
            GachaPageController.isFirstMultiEvaStoneGacha = false;
        }
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
        var gachaResult = (IDictionary)response["gachaResult"];

        GachaEffectController.cardRarityList = new List<int>();
        getCardList = new List<Card>();

        // Highest rarityId among the drawn cards, starting from 0; e.g. rarities 1, 3, 2 give 3,
        // and an empty list leaves 0.
        int rarity = 0;
        foreach (IDictionary cardJson in (IList)gachaResult["getCardList"])
        {
            Card gotCard = new Card();
            gotCard.Parse(cardJson);
            getCardList.Add(gotCard);
            GachaEffectController.cardRarityList.Add((int)gotCard.rarityId);
            if (gotCard.rarityId > rarity)
            {
                rarity = (int)gotCard.rarityId;
            }
        }
        GachaEffectController.rarity = rarity;

        int count = 0;
        foreach (IDictionary userCard in (IList) gachaResult["userCardList"])
        {
            Card card = new Card();
            card.Parse(userCard);
            PlayerStatus.cardList.Add(card);
            count++;
        }
        //カードが上限を超えた場合はオーバーの通知を表示する
        if (getCardList.Count > count)
        {
            overCard = true;
        }

        // The statics are filled before this load because GachaEffectController reads rarity in
        // Start and cardRarityList when its animation begins.
        Application.LoadLevelAdditive("gacha");
        PlayerStatus.UpdateByJson((IDictionary)gachaResult["userStatus"]);
        SingletonMonoBehaviour<HeaderController>.Instance.UpdateHeaderInfo();
    }
}
