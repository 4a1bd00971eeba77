/*
 * Shows a card's texture, fetched through TextureHolder by the card's id, on an NGUI texture
 * widget.
 */
using UnityEngine;

public class DropCardIcon : MonoBehaviour
{
  [SerializeField] UITexture icon = null;
  
  public void SetCard(Master.Card card)
  {
    icon.mainTexture = TextureHolder.GetCardTexture( card.cardId );
  }
}
