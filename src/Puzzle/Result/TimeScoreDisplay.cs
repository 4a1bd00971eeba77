/*
 * Counts the clear time up through AnimationValue and shows each intermediate value on the time
 * display. When the time is a new record, the record marker is shown and the sprites turn green.
 */
using UnityEngine;

namespace Puzzle.Result
{
  public class TimeScoreDisplay : AnimationValue
  {
    [SerializeField] TimeDisplay display = null;
    [SerializeField] GameObject newRecord = null;
    
    int scoreTime;
    bool isNewRecord = false;
    /// <summary>
    /// Must run before Play, which counts up to this stored time.
    /// </summary>
    public void SetTime( int time, bool isNewRecord )
    {
      scoreTime = time;
      newRecord.SetActive( isNewRecord );
      this.isNewRecord = isNewRecord;
    }

    public override void UpdateValue(float v)
    {
      display.SetTime((int)v);
      if( !isNewRecord )
        return;
      
      // Recolors every child sprite on each update, including the sprites under the time display.
      var sprites = GetComponentsInChildren<UISprite>();
      foreach (var s in sprites) {
        s.color = Color.green;
      }
    }

    public void Play()
    {
      Increase(scoreTime);
    }
  }
}
