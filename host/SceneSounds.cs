// Stand-in for the sound list that each scene's AudioManager holds: a blank clip for each sound effect that the code plays by name.
using System.Linq;
using UnityEngine;

public class SceneSounds : MonoBehaviour
{
	static readonly string[] NAMES = "SE007 se001 se002 se003 se005 se009 se010 se011 se012 se013 se015 se019 se020 se021 se022 se023 se024 se025 se027 se028 se029 se029_d se030 se031 se039 se040 se044 se045 se047"
		.Split(' ').Concat(Enumerable.Range(1, 13).Select(i => string.Format("se018_{0:00}", i))).ToArray();

	// Runs before the scene's AudioManager wakes and lists its clips: the same object, before it.
	void Awake()
	{
		Engine.Value(gameObject, "se", NAMES.Select(name => new AudioClip { name = name }).ToArray());
	}
}
