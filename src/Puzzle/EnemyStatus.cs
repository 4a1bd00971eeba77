/*
 * Drives an enemy's status display. Init fills the HP and attack-timer gauges to their maximums,
 * after which the enemy feeds in elapsed time, damage and the delay state each frame. EnemyTimer
 * draws the timer as a circular fill.
 */
using UnityEngine;

namespace Puzzle {

public class EnemyStatus : MonoBehaviour
{
    [SerializeField]
    private Gauge hp;
    [SerializeField]
    private Gauge timer;
    [SerializeField]
    private UISprite circle; // ローディングサークル

    public void Init(int maxHp, float maxTime)
    {
        hp.Init(maxHp, maxHp);
        timer.Init(maxTime, maxTime);
    }

    public void SetDelay(bool delayed)
    {
        // The blue circle sprite is shown while the leader skill reports enemies as delayed.
        circle.spriteName = (delayed) ? "battle_gage_TargetTimer_blue" : "battle_gage_TargetTimer";
    }

    public void UpdatePosition(Vector3 pos)
    {
        gameObject.transform.localPosition = pos;
    }

    public void UpdateTime(float time)
    {
        timer.UpdateValue(time);
        
    }

    public void DecreaseHp(int damage)
    {
        hp.Decrease(damage);
    }
}

}

public class EnemyTimer : Gauge
{
    [SerializeField]
    private UISprite circleSprite; // ゲージ役

    public override void UpdateValue(float value)
    {
        // The fill is the value's share of maxValue; for example, 3 s elapsed out of 6 s gives
        // half a circle.
        circleSprite.fillAmount = value / maxValue;
    }
}
