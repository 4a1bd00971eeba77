using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class Number : MonoBehaviour {
    private UISprite sprite;

    [SerializeField]
    private string filenameTemplate;

    void Awake() {
        sprite = GetComponent<UISprite>();
    }

    public void SetSpriteNameFormat(string format) {
        filenameTemplate = format;
    }

    public void SetValue(int v) {
        // Values outside 0 to 9 are ignored and the previous digit stays.
        if (v < 0 || v > 9) { return; }

        // filenameTemplate must contain "{0}"; a template like "num_{0}" gives "num_7" for 7.
        sprite.spriteName = string.Format(filenameTemplate, v);
    }

    public void SetActive(bool flag) {
        gameObject.SetActive(flag);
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
