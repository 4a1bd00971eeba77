/*
 * Animates the experience bar across level-ups. SetValue records the experience already earned
 * within the current level and the amount to add, and Play starts the fill. Each completed fill
 * that reaches the level's requirement plays the arrow and the level-up effect, moves to the next
 * level's maximum and continues with the leftover.
 */
namespace Puzzle.Result
{
  using UnityEngine;

  public class ExpGauge : SliderGauge
  {
    [SerializeField] TweenPosition arrow = null;
    [SerializeField] GameObject levelUpPrefab = null;
    
    ParticleSystem _levelUpEffect;
    /// <summary>
    /// Creates the level-up effect under the gauge on first use and reuses it afterwards.
    /// </summary>
    ParticleSystem levelUpEffect
    {
      get
      {
        if( _levelUpEffect != null )
          return _levelUpEffect;
        
        var obj = NGUITools.AddChild(gameObject, levelUpPrefab);
        return _levelUpEffect = obj.GetComponent<ParticleSystem>();
      }
    }
    
    float remainValue;
    int currentLevel;
    
    public void SetValue(int v)
    {
      currentLevel = PlayerStatus.level;
      var current = Master.UserLevel.Find(PlayerStatus.level);
      // Total experience minus the level's accumulated threshold is the amount already earned
      // inside this level.
      currentValue = PlayerStatus.exp - current.accumulateExp;
      remainValue = v;
    }
    
    public override void Awake()
    {
      base.Awake();
      // The gauge wakes with the panel, before SetValue: it starts at the player's level.
      currentLevel = PlayerStatus.level;
      SetLevel();
      UpdateValue( currentValue );
    }

    private void SetLevel()
    {
      var level = Master.UserLevel.Find( currentLevel );
      maxValue = level.necessaryExp;
    }

    public void Play()
    {
      Increase( remainValue );
    }

    public override void Increase(float v)
    {
      // Leftover after this fill reaches the level maximum, negative when the level is not
      // reached: current 80, max 100 and an added 50 give 30.
      remainValue = v + currentValue - maxValue;
      base.Increase(v);
    }

    public override void OnComplete()
    {
      // Zero or more means the bar filled. It restarts from zero at the next level with the
      // leftover, which repeats through OnComplete until remainValue turns negative.
      if( remainValue >= 0 )
      {
        arrow.ResetToBeginning();
        arrow.PlayForward();
        
        levelUpEffect.Play();
      
        currentLevel++;
        SetLevel();
      
        currentValue = 0;
        Increase(remainValue);
      }
    }
  }
}
