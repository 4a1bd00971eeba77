/*
 * Shows one decimal digit by choosing a UISprite whose name comes from a format template filled
 * with that digit.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class Number : MonoBehaviour {
    private UISprite sprite;

    [SerializeField]
    private string filenameTemplate;

    /// <summary>
    /// The sprite reference is cached here, so the other methods work only after Awake has run.
    /// </summary>
    void Awake() {
        sprite = GetComponent<UISprite>();
    }

    public void SetSpriteNameFormat(string format) {
        filenameTemplate = format;
    }

    /// <summary>
    /// Values outside 0 to 9 are ignored and the current sprite stays. Otherwise a template such as
    /// "n_{0}" with the value 7 gives the sprite name "n_7".
    /// </summary>
    public void SetValue(int digit) {
        if (digit < 0 || digit > 9) { return; }

        sprite.spriteName = string.Format(filenameTemplate, digit);
    }

    public void SetActive(bool active) {
        gameObject.SetActive(active);
    }

    public int GetWidth() {
        return sprite.width;
    }

    public int GetHeight() {
        return sprite.height;
    }

    public void SetDepth(int depth) {
        sprite.depth = depth;
    }

}
