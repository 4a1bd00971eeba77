// Stand-in for the Unity engine: Input, reporting the host device's touch for the current frame.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Space }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		// Every touch lands on the middle of the screen: the stand-in has no geometry.
		static readonly Vector3 touchPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);

		public static int touchCount { get { return Engine.touchTarget == null ? 0 : 1; } }

		public static Touch[] touches
		{
			get { return touchCount == 0 ? new Touch[0] : new Touch[] { GetTouch(0) }; }
		}

		public static Touch GetTouch(int index)
		{
			return new Touch { phase = Engine.touchPhase, position = touchPosition };
		}

		public static Vector3 mousePosition { get { return touchPosition; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && touchCount == 1 && Engine.touchPhase == TouchPhase.Began;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && touchCount == 1 && Engine.touchPhase != TouchPhase.Ended && Engine.touchPhase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && touchCount == 1 && Engine.touchPhase == TouchPhase.Ended;
		}

		/// <summary>
		/// Always false: no keyboard is read here, unlike Unity.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, not the real screen's as in Unity.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}
}
