/*
 * Selection highlight. The sprite and a select particle are on while the object is enabled, Reset
 * restarts the select particle, and Burst hides the sprite and plays a burst particle.
 */
namespace Puzzle
{
  using UnityEngine;

  public class SelectEffect : MonoBehaviour
  {
    [SerializeField] GameObject SelectPrefab = null;
    [SerializeField] GameObject BrustPrefab = null;
    [SerializeField] UISprite sprite = null;
    
    ParticleSystem select;
    ParticleSystem burst;
    /// <summary>
    /// Both effects are spawned here, so OnEnable and OnDisable can use them.
    /// </summary>
    void Awake()
    {
      var obj = NGUITools.AddChild(gameObject, SelectPrefab);
      select = obj.GetComponent<ParticleSystem>();
      
      var obj2 = NGUITools.AddChild(gameObject, BrustPrefab);
      burst = obj2.GetComponent<ParticleSystem>();
    }
    
    void OnEnable()
    {
      sprite.enabled = true;
      select.Play();
    }
    
    void OnDisable()
    {
      sprite.enabled = false;
      select.Stop();
      // Clear removes particles already emitted, so none remain when the object is enabled again.
      select.Clear();
    }
    
    public void Reset()
    {
      select.Stop();
      select.Clear();
      select.Play();
    }

    public void Burst()
    {
      // The select particle keeps running during the burst.
      sprite.enabled = false;
      burst.Play();
    }
  }
}
