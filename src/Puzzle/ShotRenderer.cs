/*
 * Base for shots that fly from this object to a target along an iTween path through a random point
 * below the start. The subclass's OnShotEnd runs when the flight ends.
 */
namespace Puzzle
{
  using UnityEngine;

  public abstract class ShotRenderer : MonoBehaviour
  {
    protected UIRootScale scaler;
    protected Camera effectCamera;
    
    protected virtual void Awake()
    {
      // Both lookups happen once here, and Shot depends on them, so Shot must not run before
      // Awake.
      scaler = FindObjectOfType<UIRootScale>();
      effectCamera = GameObject.Find("EffectCamera").GetComponent<Camera>();
    }
    
    public virtual void Shot( Vector3 end )
    {
      var start = transform.position;

      Vector3[] path = {
        scaler.UIToWorldPosition( effectCamera, new Vector3(start.x + Random.Range(-100, 100), start.y - Random.Range(50, 100), start.z) ),
        end };
      var param = iTween.Hash (
        "path", path,
        "time", 1.0f,
        "easetype", iTween.EaseType.easeInOutQuart,
        "oncomplete", "OnShotEnd",
        "oncompletetarget", gameObject);
      
      iTween.MoveTo (gameObject, param);
    }

    public abstract void OnShotEnd();
  }
}
