/*
 * Defines the pane contract the result Window steps through, and a base pane that starts hidden,
 * optionally spawns a title effect, and plays or stops that effect as it is shown or hidden.
 */
using UnityEngine; 

namespace Puzzle.Result
{
  public interface IPane
  {
    Window window { get; set; }
    void Show();
    void Hide();
  }
  
  public class DefaultPane : MonoBehaviour, IPane
  {
    [SerializeField] GameObject placeHolder = null;
    [SerializeField] GameObject titlePrefab = null;
    
    public Window window { get; set; }

    ParticleSystem particle;
    void Awake()
    {
      // Panes stay hidden until the Window calls Show on the one at the front of its queue.
      gameObject.SetActive(false);
      if( placeHolder != null && titlePrefab != null )
      {
        var title = NGUITools.AddChild(placeHolder, titlePrefab);
        NGUITools.BringForward(title);
        // The particle stays null when either prefab field is unset, and Show and Hide then skip
        // it.
        particle = title.GetComponent<ParticleSystem>();
      }
    }

    /// <summary>
    /// The Window removes this pane from its queue and shows the next one, or finishes when none is
    /// left.
    /// </summary>
    public void Next()
    {
      window.Next();
    }

    public virtual void Show()
    {
      gameObject.SetActive(true);
      if( particle != null )
        particle.Play();
    }
    
    public virtual void Hide()
    {
      gameObject.SetActive(false);
      if( particle != null )
        particle.Stop();
    }
  }
}
