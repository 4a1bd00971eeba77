/*
 * Base card icon widget. It swaps its texture between a card image and fixed remove or empty-slot
 * textures, shows a rank badge and scales itself relative to a 128-unit design size. The badge
 * stays hidden from Awake until SetRank runs.
 */
using UnityEngine;

public class CardIconBase : MonoBehaviour
{
	private const int DEFAULT_CARD_SIZE = 128;
	
	[SerializeField]
	protected UISprite limitBreakSprite;

	[SerializeField]
	protected UITexture cardImage;

	void Awake ()
	{
		limitBreakSprite.alpha = 0;
	}

	public void SetImage(int imageIndex)
	{
		// A negative index means no card and shows the empty-slot texture.
		if ( imageIndex < 0 )
		{
			SetNoCard();
			return;
		}
		cardImage.mainTexture = TextureHolder.GetCardTexture(imageIndex);
	}
	
	public void SetRank (int rank)
	{
		limitBreakSprite.alpha = 1f;
		limitBreakSprite.spriteName = string.Format("card_limitBreak{0}", rank);
	}
	
	public void Resize(int size)
	{
		// Scale relative to the 128 design size: Resize(100) gives 100/128 = 0.78125.
		float scale = size/(float)DEFAULT_CARD_SIZE;
		transform.localScale = Vector3.one * scale;
	}
	
	public void SetTakeOffIcon ()
	{
		cardImage.mainTexture = Resources.Load<Texture>("Textures/card_img_with_frame/card_btn_Remove_on");
	}
	
	public void SetTakeOffTapIcon()
	{
		cardImage.mainTexture = Resources.Load<Texture>("Textures/card_img_with_frame/card_btn_Remove_tap");
	}
	
	public void SetNoCard()
	{
		cardImage.mainTexture = Resources.Load<Texture>("Textures/card_img_with_frame/card_noCard");
	}
	
	public void SetNoCardTap()
	{
		cardImage.mainTexture = Resources.Load<Texture>("Textures/card_img_with_frame/card_noCard_tap");
	}
}
