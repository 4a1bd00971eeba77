/*
 * Awake spawns the heal prefab once as a child and caches its particle system and animator, so
 * each Play call plays a sound and reuses both.
 */
using UnityEngine;

public class HealEffect : MonoBehaviour
{
	[SerializeField]
	GameObject healPrefab;

	ParticleSystem particle;

	Animator animator;

	void Awake()
	{
		var healObj = NGUITools.AddChild(gameObject, healPrefab);
		particle = healObj.GetComponent<ParticleSystem>();
		animator = healObj.GetComponent<Animator>();
	}

	public void Play()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se024");
		particle.Play();
		animator.SetTrigger("Play");
	}
}
