/*
 * Plays the draw animation between the server result and the result window, using statics filled
 * by CastGachaController and the kind set by ConfirmWindow. Start hides the NGUI camera, starts
 * the route animation with the highest rarity and readies the shutter; StartInjection then sets
 * the shutter colour and runs StartGachaAnimation. That coroutine chains tweens by waiting out
 * each one's duration and drops one card back per drawn card. It then restores the camera, opens
 * GachaPageController's result window and destroys the effect root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaEffectController : MonoBehaviour
{
    /// <summary>
    /// One entry per drawn card in draw order; each must be at least 1 because it indexes
    /// Card.RARITY_TABLE from 1.
    /// </summary>
    public static List<int> cardRarityList;
    public static int rarity;

    [SerializeField]
    private GameObject gachaEffectRoot;

    [SerializeField]
    private UITexture texture;

    [SerializeField]
    private TweenScale scale;

    [SerializeField]
    private GameObject chargeEffect;

    [SerializeField]
    private TweenPosition position;

    [SerializeField]
    private GameObject blackMask;

    [SerializeField]
    private GameObject injectionCard;

    [SerializeField]
    private TweenPosition railPosition;

    [SerializeField]
    private GameObject spark;

    [SerializeField]
    private TweenPosition cardPosition;

    [SerializeField]
    private TweenAlpha whiteScale;

    [SerializeField]
    private GameObject hibanaEffect;

    [SerializeField]
    private GachaRouteController routeController;

    [SerializeField]
    private GameObject cardPrefab;
    public static List<global::Card> getCardList;

    [SerializeField]
    private GameObject gachaBase;

    [SerializeField]
    private GachaShutter shutter;

    private GameObject nguiCamera;

    public static GachaKind gachaKind;

    void Awake()
    {
    }

    void Start()
    {
        nguiCamera = GameObject.Find("NGUICamera");
        // Turned back on near the end of StartGachaAnimation, just before the result window opens.
        nguiCamera.SetActive(false);
        injectionCard.SetActive(false);
        routeController.StartMove(rarity);
        shutter.InitShutter();
    }

    // シャッター演出の色を決定して、タップしたタイミングでガチャを開始させる。
    public void StartInjection(ShutterColor shutterColor)
    {
        shutter.SetShutter(shutterColor);
        StartCoroutine(StartGachaAnimation(cardRarityList));
    }

    public IEnumerator StartGachaAnimation(List<int> rarityList)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se010");
        scale.PlayForward();
        // Waiting each tween's own duration keeps the steps in order if a tween's timing is
        // changed.
        yield return new WaitForSeconds(scale.duration);
        chargeEffect.SetActive(true);
        position.PlayForward();
        yield return new WaitForSeconds(position.duration);
        NGUITools.Destroy(gachaBase);
        blackMask.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        shutter.Play();
        chargeEffect.SetActive(false);
        texture.alpha = 0;
        injectionCard.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        railPosition.PlayForward();
        yield return new WaitForSeconds(railPosition.duration);
        spark.SetActive(true);
        spark.SetActive(false);

        // Each card takes 0.4 s, so ten cards add 4 s; each back is placed at y -1000 and raised
        // two depth steps.
        foreach (int rarity in cardRarityList)
        {
            GameObject cardBack = NGUITools.AddChild(gachaEffectRoot, cardPrefab);
            NGUITools.AdjustDepth(cardBack, 2);
            cardBack.transform.localPosition = new Vector3(0, -1000, 0);
            cardBack.GetComponent<UISprite>().spriteName = GetCardBackSpriteName(rarity);
            yield return new WaitForSeconds(0.1f);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se011");
            ShowHibanaEffect();
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(0.2f);
        whiteScale.PlayForward();
        yield return new WaitForSeconds(1f);
        nguiCamera.SetActive(true);
        FindObjectOfType<GachaPageController>().ShowResultWindow(gachaKind);
        yield return new WaitForSeconds(0.3f);
        Destroy(gachaEffectRoot);
    }

    private void ShowHibanaEffect()
    {
        GameObject go = NGUITools.AddChild(gachaEffectRoot, hibanaEffect);
        go.GetComponent<ParticleSystem>().Play();
    }

    // カードレアリティからカード背面のスプライト名を渡す。
    private string GetCardBackSpriteName(int rarity)
    {
        // Rarity 1 maps to the first table entry, e.g. rarity 3 gives "cardback_" plus
        // RARITY_TABLE[2].
        return "cardback_" + Card.RARITY_TABLE[rarity - 1];
    }
}
