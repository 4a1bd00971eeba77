/*
 * Marks one chapter's title according to the chapter's progress.
 */
using UnityEngine;

namespace Menu.Mission
{
	public class ChapterTitle : MonoBehaviour
	{
		public long chapterId{ get; private set; }

		[SerializeField]
		Texture textureOn;
		[SerializeField]
		Texture textureOff;
		[SerializeField]
		UITexture shito;
		[SerializeField]
		UITexture close;

		public void SetChapter(Response.Chapter c)
		{
			this.chapterId = c.chapterId;
			// Both overlays start hidden. UnKnown shows close, Boss and Clear show shito with the
			// on and off textures, and any other progress shows neither.
			close.enabled = false;
			shito.enabled = false;
			switch(c.GetProgress())
			{
			case Response.Chapter.ProgressType.UnKnown:
				close.enabled = true;
				break;
			case Response.Chapter.ProgressType.Boss:
				shito.enabled = true;
				shito.mainTexture = textureOn;
				break;
			case Response.Chapter.ProgressType.Clear:
				shito.enabled = true;
				shito.mainTexture = textureOff;
				break;
			}
		}
	}
}
