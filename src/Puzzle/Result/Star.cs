/*
 * Reveals one rank star. Each Play spawns a new frame effect and a burst effect as children, plays
 * both, and plays the configured sound effect through AudioManager.
 */
using UnityEngine;

namespace Puzzle.Result
{
  public class Star : MonoBehaviour
  {
    [SerializeField] GameObject framePrefab = null;
    [SerializeField] GameObject effectPrefab = null;
    [SerializeField] string seName = null;
    
    public void Play()
    {
      // New effect objects are created on every call and are not removed here.
      var frame = NGUITools.AddChild(gameObject, framePrefab);
      var frameEffect = frame.GetComponent<ParticleSystem>();
      frameEffect.Play();

      var eff = NGUITools.AddChild(gameObject, effectPrefab);
      var effect = eff.GetComponent<ParticleSystem>();
      effect.Play();
      
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(seName);
    }
  }
}
