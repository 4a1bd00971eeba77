/*
 * Moves this sprite to the bottom position reported by the parent UIRootScale, raised by half the
 * sprite's height, and logs both values.
 */
using UnityEngine;

public class RelativePositionTest : MonoBehaviour 
{  
  void Start () 
  {
    UISprite sprite = GetComponent<UISprite> ();

    scaler = NGUITools.FindInParents<UIRootScale>(gameObject);
    Vector3 pos = scaler.PositionFromBottom(new Vector3(0.0f, 0.0f));
    Debug.Log (sprite.height / 2);
    // Integer division: a height of 45 raises the sprite by 22.
    pos.y += sprite.height / 2;
    transform.localPosition = pos;
    Debug.Log (pos);
  }
  
  void Update()
  {
  }
  
  private UIRootScale scaler;
}
