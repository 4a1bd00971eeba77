// Stand-in for the NGUI toolkit: UIWidget and its kinds (UILabel, UISprite, UITexture), which hold what is set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Only the size is kept (the callers place at 0, 0).
	public void SetRect(float x, float y, float w, float h)
	{
		SetDimensions((int)w, (int)h);
	}

	// No art to measure: the size stays.
	public void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
