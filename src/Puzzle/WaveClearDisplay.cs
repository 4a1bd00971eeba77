/*
 * Creates the wave-clear particle effect once from a prefab as an inactive child, then activates
 * and plays it on each Play.
 */
using UnityEngine;

namespace Puzzle
{
  public class WaveClearDisplay : SingletonMonoBehaviour<WaveClearDisplay>
  {
    #region Fields (2) 

    [SerializeField]
    private GameObject effectPrefab;

    private ParticleSystem effect;

    #endregion Fields 

    #region Methods (2) 

    // Private Methods (1) 

    private void Awake()
    {
      GameObject go = NGUITools.AddChild (gameObject, effectPrefab);
      effect = go.GetComponent<ParticleSystem> ();

      // Stays hidden until the first Play.
      go.SetActive (false);
    }

    // Public Methods (1) 

    public void Play()
    {
      effect.gameObject.SetActive (true);
      effect.Play ();
    }

    #endregion Methods 
  }
}
