/*
 * While shown, a mask registers on the global PageMaskStack. OnHide pops the current top of the
 * stack rather than this particular mask, so masks must be hidden in the reverse order they were
 * shown, and then fades this one out.
 */
using UnityEngine;

/// <summary>
/// スタックスかどうかで、親画面の非表示を決める
/// </summary>
public class PageMask : MonoBehaviour {
    [SerializeField]
    private TweenAlpha tweenAlpha;

    public void OnShow() {
        PageMaskStack.Instance.Push(this);
    }

    public void OnHide() {
        PageMaskStack.Instance.Pop();
        Hide();
    }

    public void Hide() {
        tweenAlpha.PlayReverse();
    }

    public void Show() {
        tweenAlpha.PlayForward();
    }

}
