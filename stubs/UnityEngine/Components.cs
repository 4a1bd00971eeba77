// Stand-in for the Unity engine: built-in components (colliders, camera, renderers, particles, animator, audio); they keep values and record Play/Stop, and the animator plays its clips' events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1f;

		// The first enabled camera of the active objects.
		public static Camera main
		{
			get
			{
				foreach (var c in FindObjectsOfType<Camera>()) {
					if (c.enabled) return c;
				}
				return null;
			}
		}

		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		// No geometry: points pass through unchanged.
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
	}

	public class Renderer : Component
	{
		Material mat;
		public string sortingLayerName = "Default";
		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}
		public Material[] materials { get { return new Material[] { material }; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class ParticleSystem : Component
	{
		bool paused;
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying && !paused; } }
		public float time;
		public float startSize = 1f;

		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void Clear() { }
		public void Simulate(float t) { time = t; isPlaying = false; paused = true; }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string stateName) { return name == stateName; }
	}

	public class Animator : Behaviour
	{
		string state;
		float clock, stateEnd;
		internal bool playback;
		// The animation events of the saved clips: the state whose clip holds one, its time in the
		// clip and the method that it sends to this object (a prefab file names them).
		internal List<(string state, float time, string method)> events = new List<(string, float, string)>();
		List<(float at, string method)> due = new List<(float, string)>();

		public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
		public void SetTrigger(string name) { Enter(name); }
		public void StartPlayback() { playback = true; }
		public void StopPlayback() { playback = false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { name = state }; }

		// The state's clip starts: its events fall due when the clip reaches them, and it ends with its last.
		void Enter(string name)
		{
			state = name;
			stateEnd = clock;
			foreach (var e in events.Where(e => e.state == name)) {
				due.Add((clock + e.time, e.method));
				stateEnd = Math.Max(stateEnd, clock + e.time);
			}
		}

		// The clips play on simulated time, after the scripts' Update, and stand still in playback.
		internal void Advance(float deltaTime)
		{
			if (playback) return;
			clock += deltaTime;
			foreach (var e in due.Where(e => e.at <= clock).ToArray()) {
				due.Remove(e);
				gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
			}
			if (clock >= stateEnd) state = null;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;
		internal bool playing;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
