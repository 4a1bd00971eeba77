/*
 * Large enemy that uses the large enemy gauge and its own explosion sound. It slows game time to
 * 0.6 when it explodes on a clearing stage, and ResultPanel sets the time scale back to 1 when it
 * is enabled.
 */
using UnityEngine;

namespace Puzzle
{
  public class ShitoBase : ATFieldEnemy
  {
    protected override EnemyStatus CreateEnemyStatus( int index )
    {
      var manager = SingletonMonoBehaviour<EnemyGaugeManager>.Instance;
      return manager.CreateLargeGauge();
    }
    
    protected override void Explode()
    {
      base.Explode();
      if (phase.IsClearStage())
      {
        Time.timeScale = 0.6f;
      }
    }

    protected override void PlayExplosionSE()
    {
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se027");
    }
  }
}
