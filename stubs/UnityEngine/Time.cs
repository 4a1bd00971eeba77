// Stand-in for the Unity engine: Time, simulated (each frame is 1/30 s times timeScale).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
