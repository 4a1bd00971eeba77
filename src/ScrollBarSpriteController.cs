/*
 * Makes a scroll bar's sprite half-transparent at rest. While it is pressed, the sprite becomes
 * opaque and the background grows 20 pixels taller. Each press must be matched by a release to
 * restore the height.
 */
using UnityEngine;

public class ScrollBarSpriteController : MonoBehaviour {

    [SerializeField]
    private UISprite sprite;

    [SerializeField]
    private UISprite backgroudnSprite;

    private void Awake() {
        sprite.alpha = 0.5f;
    }

    private void OnPress(bool isDown) {
        if (isDown) {
            sprite.alpha = 1.0f;
            backgroudnSprite.height += 20;
        } else {
            sprite.alpha = 0.5f;
            backgroudnSprite.height -= 20;
        }
    }

}
