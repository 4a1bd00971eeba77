/*
 * Counting label for result numbers. SetNumber stores a target, Play counts up to it through the
 * inherited Increase, and FadeOut spawns a child label showing the final number in the inherited
 * format.
 */
using Master;

namespace Puzzle.Result
{
  using UnityEngine;

  [RequireComponent(typeof(TweenAlpha))]
  public class NumberLabel : CountNumberLabel
  {
    [SerializeField] GameObject FadeOutPrefab = null;
    protected int count;
    
    protected override void Awake()
    {
      base.Awake();
      // Set after base.Awake, so this half-second change time is the one that stays.
      changeTime = 0.5f;
    }

    public virtual void SetNumber(int n)
    {
      this.count = n;
    }

    public virtual void Play()
    {
      Increase(count);
    }

    public virtual void FadeOut()
    {
      var obj = NGUITools.AddChild(gameObject, FadeOutPrefab);
      var label = obj.GetComponent<UILabel>();
      label.text = string.Format(format, count);
    }
  }
}
