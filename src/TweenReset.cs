/*
 * Rewinds every UITweener on this GameObject to its starting state. Because the method is named
 * Reset, Unity also calls it from the editor.
 */
using UnityEngine;

public class TweenReset : MonoBehaviour {

    protected void Reset() {
        UITweener[] tweens = GetComponents<UITweener>();
        foreach (UITweener tween in tweens) {
            tween.ResetToBeginning();
        }
    }
}
