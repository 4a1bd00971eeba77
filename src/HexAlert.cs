/*
 * Shows the hexagon texture only when the HP rate is below 0.5, and blinks it faster as the rate
 * drops by shortening the alpha tween's duration.
 */
using UnityEngine;

// HPが少なくなったときに表示する六角形キラキラ
public class HexAlert : MonoBehaviour
{
    private UITexture texture;
    private TweenAlpha alphaTween;

    private void Awake()
    {
        texture = GetComponent<UITexture>();
        alphaTween = GetComponent<TweenAlpha>();
    }

    public void SetHpRate(float rate)
    {
        // 50％以上ならば非表示
        if (rate >= 0.5f) {
            texture.enabled = false;
            return;
        }

        // 50%以下ならば表示
        texture.enabled = true;
        // Worked example: a rate of 0.2 fails the first test and gets 0.5 s, while a rate of 0.05
        // gets 0.25 s. Every rate below 0.5 reaches exactly one of these branches.
        if (rate < 0.1f) {
            alphaTween.duration = 0.25f;
        } else if (rate < 0.3f) {
            alphaTween.duration = 0.5f;
        } else if (rate < 0.5f) {
            alphaTween.duration = 1.0f;
        }
    }
}
