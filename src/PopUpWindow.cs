/*
 * Animates a popup window in and out with NGUI tweens. Each tween component is added to its target
 * the first time it is used and is reused after that. The window scales and fades, an optional
 * background fades to partial opacity, and optional background parts fade fully. When the scale
 * tween finishes, OnFinish reads the showing flag and invokes onShow or onHide.
 */
using UnityEngine;

/// <summary>
/// ポップアップウインドウを表示/非表示する
/// 引数で背景の有無を指定すること
/// </summary>
public class PopUpWindow : MonoBehaviour {
    private const float TWEEN_TIME = 0.2f;
    /// <summary>
    /// The background fades to this alpha rather than 1, so the screen behind the popup stays
    /// partly visible.
    /// </summary>
    private const float BACKGROUND_ALPHA = 0.784f;

    [SerializeField]
    private GameObject window;

    [SerializeField]
    private GameObject background;

    [SerializeField]
    private GameObject bgParts;

    private TweenScale _windowScale;
    /// <summary>
    /// The tween is created on first access and kept in _windowScale, so repeated Show and Hide
    /// calls never add a second component.
    /// </summary>
    private TweenScale windowScale {
        get {
            if(_windowScale == null) {
                _windowScale = window.AddComponent<TweenScale>();
                // Vector3.right is (1,0,0), so the window starts at full width with zero height
                // and opens vertically.
                _windowScale.from = Vector3.right;
                _windowScale.to = Vector3.one;
                _windowScale.duration = TWEEN_TIME;
                // Only this tween has a finish callback, so onShow and onHide fire once per
                // transition, after 0.2 seconds.
                EventDelegate.Add(_windowScale.onFinished, OnFinish);
            }
            return _windowScale;
        }
    }

    private TweenAlpha _windowAlpha;
    private TweenAlpha windowAlpha {
        get {
            if(_windowAlpha == null) {
                _windowAlpha = window.AddComponent<TweenAlpha>();
                _windowAlpha.from = 0.0f;
                _windowAlpha.to = 1.0f;
                _windowAlpha.duration = TWEEN_TIME;
            }
            return _windowAlpha; 
        }
    }

    private TweenAlpha _backgroundAlpha;
    private TweenAlpha backgroundAlpha {
        get {
            if(_backgroundAlpha == null) {
                _backgroundAlpha = background.AddComponent<TweenAlpha>();
                _backgroundAlpha.from = 0.0f;
                _backgroundAlpha.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
                _backgroundAlpha.to = BACKGROUND_ALPHA;
                _backgroundAlpha.duration = TWEEN_TIME;
            }
            return _backgroundAlpha;
        }
    }

    private TweenAlpha _backgroundPartsAlpha;
    private TweenAlpha backgroundPartsAlpha {
        get {
            if (_backgroundPartsAlpha == null) {
                _backgroundPartsAlpha = bgParts.AddComponent<TweenAlpha>();
                _backgroundPartsAlpha.from = 0.0f;
                _backgroundPartsAlpha.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
                _backgroundPartsAlpha.to = 1.0f;
                _backgroundPartsAlpha.duration = TWEEN_TIME;
            }
            return _backgroundPartsAlpha;
        }
    }

    private bool showing;
    public delegate void PopUpCallBack();
    public PopUpCallBack onShow;
    public PopUpCallBack onHide;

    /// <summary>
    /// The object is activated before the tweens play so that they run. A missing background or
    /// missing background parts are skipped.
    /// </summary>
    public void Show() {
        showing = true;
        gameObject.SetActive(true);

        windowScale.PlayForward();
        windowAlpha.PlayForward();
        if(background != null) {
            backgroundAlpha.PlayForward();
        }
        if(bgParts != null) {
            backgroundPartsAlpha.PlayForward();
        }
    }

    /// <summary>
    /// Hide only reverses the tweens. The GameObject stays active after the fade-out.
    /// </summary>
    public void Hide() {
        showing = false;
        windowScale.PlayReverse();
        windowAlpha.PlayReverse();
        if (background != null) {
            backgroundAlpha.PlayReverse();
        }
        if (bgParts != null) {
            backgroundPartsAlpha.PlayReverse();
        }
    }

    public void ShowBG() {
        backgroundAlpha.PlayForward();
    }

    public void HideBG() {
        backgroundAlpha.PlayReverse();
    }

    /// <summary>
    /// Hide is called by name through Invoke, and the delay counts from the start of the show,
    /// including its 0.2-second tween.
    /// </summary>
    public void ShowAndAutoHide(float time) {
        Show();
        Invoke("Hide", time);
    }

    /// <summary>
    /// Only the background fades here. It fades back in after the given number of seconds, while
    /// the window itself is untouched.
    /// </summary>
    public void HideAndAutoShowBG(float time) {
        HideBG();
        Invoke("ShowBG", time);
    }

    void OnFinish() {
        if (showing && onShow != null) {
            onShow.Invoke();
        }

        if (!showing && onHide != null) {
            onHide.Invoke();
        }
    }
}
