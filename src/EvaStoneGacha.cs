/*
 * Sets the stone gacha buttons from GachaPageController's first-draw flags: the multi button gets
 * the first-draw sprite, and the single button's message object is shown, only while its flag is
 * true. CastGachaController clears these flags after a successful draw.
 */
using UnityEngine;

public class EvaStoneGacha : MonoBehaviour
{
    [SerializeField]
    private UISprite multiGachaMessage;

    [SerializeField]
    private GameObject singleGachaMessage;

    private const string MULTI_NORMAL_SPRITE = "gacha_btn_kakin11";
    private const string MULTI_FIRST_SPRITE = "gacha_btn_NEWkakin11";

    public void InitButton()
    {
        InitSingleButton(GachaPageController.isFirstSingleEvaStoneGacha);
        InitMultiButton(GachaPageController.isFirstMultiEvaStoneGacha);
    }

    public void InitMultiButton(bool isFirst)
    {
        multiGachaMessage.spriteName = isFirst ? MULTI_FIRST_SPRITE : MULTI_NORMAL_SPRITE;
    }

    public void InitSingleButton(bool isFirst)
    {
        singleGachaMessage.SetActive(isFirst);
    }
}
