/*
 * Switches a UISprite between the name it had at Awake and a configured target name.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ChangeableSprite : MonoBehaviour {

	private string fromSpriteName;
	[SerializeField] private string toSpriteName;
	UISprite sprite;

	void Awake(){
		sprite = GetComponent<UISprite>();
		// fromSpriteName is private and not serialized, so it is captured from the sprite at
		// Awake. ChangeReverse restores that name, not any later one.
		if(fromSpriteName == string.Empty || fromSpriteName == null){
			fromSpriteName = sprite.spriteName;	
		}
	}

	///<summary>スプライト画像を変化させる(順変換)</summary>
	public void ChangeForward(){
		sprite.spriteName = toSpriteName;
	}

	///<summary>スプライト画像を変化させる(元に戻す)</summary>
	public void ChangeReverse(){
		sprite.spriteName = fromSpriteName;
	}
}
