/*
 * Staggers the clear-rank star animation. SetClearRank gives the earned stars increasing delays
 * and collects their play tweens. Play starts them all and, once the last star's delay has passed,
 * plays the follow-up tweens.
 */
namespace Puzzle.Result
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;

  public class StarDisplay : MonoBehaviour
  {
    [SerializeField] GameObject[] stars = null;
    [SerializeField] UITweener[] nextTweens = null;

    List<UIPlayTween> tweens;
    
    public void SetClearRank(int rank)
    {
      tweens = new List<UIPlayTween>();
      
      var i = 0;
      var delay = 0.0f;
      foreach (var obj in stars)
      {
        // Only the first rank stars get delays and tweens. Rank 3 gives delays of 0, 0.4 and 0.8
        // seconds.
        if (i < rank)
        {
          var star = stars[i];
          var scale = star.GetComponent<TweenScale>();
          scale.delay = delay;
          var alpha = star.GetComponent<TweenAlpha>();
          alpha.delay = delay;
          tweens.Add( star.GetComponent<UIPlayTween>() );
          delay += 0.4f;
        }
        i++;
      }
    }

    public void Play()
    {
      // Nothing plays until SetClearRank has built the list.
      if( tweens == null )
        return;
      
      foreach (var tween in tweens)
      {
        tween.Play(true);
      }
      
      // Waits 0.4 seconds per earned star, matching the delay step, so with rank 3 the follow-up
      // tweens start after 1.2 seconds. With rank 0 they are invoked with no delay.
      Invoke( "onPlay", 0.4f * tweens.Count );
    }

    void onPlay()
    {
      foreach (var tween in nextTweens)
      {
        tween.Play(true);
      }
    }
  }
}
