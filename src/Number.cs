using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class Number : MonoBehaviour {
    private UISprite sprite;

    [SerializeField]
    private string filenameTemplate;

    void Awake() {
        sprite = GetComponent<UISprite>();
    }

    // Taken when first needed too: a number made under a hidden pane is set before it wakes.
    private UISprite Sprite {
        get { return sprite ?? (sprite = GetComponent<UISprite>()); }
    }

    public void SetSpriteNameFormat(string format) {
        filenameTemplate = format;
    }

    public void SetValue(int v) {
        // Values outside 0 to 9 are ignored and the previous digit stays.
        if (v < 0 || v > 9) { return; }

        // filenameTemplate must contain "{0}"; a template like "num_{0}" gives "num_7" for 7.
        Sprite.spriteName = string.Format(filenameTemplate, v);
    }

    public void SetActive(bool flag) {
        gameObject.SetActive(flag);
    }

    public int GetWidth() {
        return Sprite.width;
    }

    public int GetHeight() {
        return Sprite.height;
    }

    public void SetDepth(int depth) {
        Sprite.depth = depth;
    }

}
