// Stand-in for the Unity engine: assets (textures, sprites, materials, sounds, text) as blank placeholders, and GUI.
namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
		public void SetColor(string propertyName, Color color) { }
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
	}

	public class GUIStyle { }

	// Immediate-mode drawing: nothing is drawn.
	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
