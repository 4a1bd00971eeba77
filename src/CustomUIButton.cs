/*
 * UIButton that grows to 1.2 scale while pressed, if scaleWhenClicked is set. While pressed it
 * also raises the tweenTarget sprite's depth by 5 so it draws above its neighbours. Click,
 * drag-out and hover reset the scale to one and turn the child label and first child's sprite
 * white before handing over to UIButton.
 */
using UnityEngine;

//! デフォルトの UIButton にスケール拡縮効果を加えたもの
//! ボタン内に UILabel が存在した場合、「通常」「アクティブ」時にモノトーン表示にする処理を入れる。
public class CustomUIButton : UIButton {
    UILabel label;
    UISprite sprite;
    bool isHover;
    public bool scaleWhenClicked = true;

    public bool freeBoolVariable;       //! 開発中に defaultColor を却下も出来なく、代替のフィールドを用意してはトラブルを避けるため
    public int freeIntVariable;       //! 開発中に defaultColor を却下も出来なく、代替のフィールドを用意してはトラブルを避けるため
    public string freeStringVariable;       //! 開発中に defaultColor を却下も出来なく、代替のフィールドを用意してはトラブルを避けるため

    void Start()
    {
        // Looked up once in Start, so a label added later is never recoloured.
        label = GetComponentInChildren<UILabel>();
        if (transform.childCount > 0)
        {
            // Only the first child's sprite is recoloured, and only if it has one.
            sprite = transform.GetChild(0).GetComponent<UISprite>();
        }
    }

    protected override void OnClick(){
        transform.localScale = Vector3.one;
        if(label != null){
            label.color = Color.white;
        }
        if(sprite != null){
            sprite.color = Color.white;
        }
        base.OnClick();
    }
    
    protected override void OnPress (bool isPressed) {
        if (isPressed) {
            // 押されたら少し拡大して表示する。
            if(scaleWhenClicked) transform.localScale = new Vector3(1.2f, 1.2f, 1);
			// Depth is raised on press even when scaleWhenClicked is off. It is lowered by the
			// same 5 on release, so presses and releases must alternate or the depth drifts.
			// tweenTarget must carry a UISprite.
			tweenTarget.GetComponent<UISprite>().depth += 5;
        }
        else {
            // 離されたら元の大きさに戻す。
            transform.localScale = Vector3.one;
			tweenTarget.GetComponent<UISprite>().depth -= 5;
        }
        base.OnPress (isPressed);
    }

    protected override void OnDragOut(){
        transform.localScale = Vector3.one;
        if(label != null){
            label.color = Color.white;
        }
        if(sprite != null){
            sprite.color = Color.white;
        }
        base.OnDragOut();
    }
    
    protected override void OnHover(bool isOver){
        // Entering and leaving both reset the scale and colours.
        transform.localScale = Vector3.one;
        if(label != null){
            label.color = Color.white;
        }
        if(sprite != null){
            sprite.color = Color.white;
        }
        base.OnHover(isOver);
    }
}
