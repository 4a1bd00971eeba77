/*
 * Shows a sprite from an array shared by all instances on this object's SpriteRenderer, and picks
 * index 2 at start.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ChangeSpriteTest : MonoBehaviour {

  public static Sprite[] sprites;

  private GameObject boardObject;

  private void Start () {
    SetSprite (2);
  }

  public void SetSprite(int index)
  {
    GetComponent<SpriteRenderer>().sprite = GetSprite(index);
  }


  public static Sprite GetSprite (int i){
    // The array is loaded only on the first request and then reused. An index outside the loaded
    // count throws.
    if (sprites == null)
    {
      sprites = Resources.LoadAll<Sprite> ("Textures/evablocks");
    }

    return sprites [i];
  }

  private void Update()
  {
  }
}
