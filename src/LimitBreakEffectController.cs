/*
 * Plays the limit break result once on Start for the base card held by the scene's
 * LimitBreakController. The card icon first shows rank minus one. After the frame tweens and a
 * delay it switches to the new rank, plays the success scale and destroys the window root.
 * PlayEffect runs alongside and adds the effect object after one delay, as the first sound plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LimitBreakEffectController : MonoBehaviour
{
    private const float EFFECT_DELAY_TIME = 1f;

    [SerializeField]
    private TweenAlpha limitBreakFrameTweenAlpha;
    [SerializeField]
    private SimpleCardIcon cardIcon;
    [SerializeField]
    private UIPlayTween iconTween;
    [SerializeField]
    private GameObject limitBreakWindowRoot;
    [SerializeField]
    private TweenPosition buttonSprite;
    [SerializeField]
    private TweenAlpha buttonSpriteTweenAlpha;
    [SerializeField]
    private TweenScale SuccessSpriteTweenScale;
    [SerializeField]
    private GameObject effect;

    void Start()
    {
        StartCoroutine(LimitBreakEffect(FindObjectOfType<LimitBreakController>().baseCard));
    }

    private IEnumerator LimitBreakEffect(Card card)
    {
        StartCoroutine(PlayEffect());
        cardIcon.SetCard(card);
        cardIcon.SetRank((int)(card.rank - 1));
        yield return new WaitForSeconds(EFFECT_DELAY_TIME);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE007");
        // Targets 260 units below where the sprite stands now, so the tween's end follows the
        // current layout.
        buttonSprite.to.y = buttonSprite.gameObject.transform.localPosition.y - 260;
        buttonSprite.PlayForward();
        buttonSpriteTweenAlpha.PlayForward();
        limitBreakFrameTweenAlpha.PlayForward();
        iconTween.Play(true);
        yield return new WaitForSeconds(limitBreakFrameTweenAlpha.duration);
        yield return new WaitForSeconds(EFFECT_DELAY_TIME);
        cardIcon.SetRank((int)card.rank);
        iconTween.Play(false);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se003");
        yield return new WaitForSeconds(0.5f);
        SuccessSpriteTweenScale.PlayForward();
        // The whole sequence lasts 4.5 s plus the frame tween's duration before the root is
        // destroyed.
        yield return new WaitForSeconds(EFFECT_DELAY_TIME * 2);
        NGUITools.Destroy(limitBreakWindowRoot);
    }

    private IEnumerator PlayEffect()
    {
        yield return new WaitForSeconds(EFFECT_DELAY_TIME);
        NGUITools.AddChild(limitBreakWindowRoot, effect);
    }
}
