/*
 * Finds EnemyTimer at start, calls Init with 60 and 60, then calls Decrease(1) once every 60
 * rendered frames, so the pace follows the frame rate.
 */
using UnityEngine;

public class GaugeTestScript : MonoBehaviour {

  private GameObject enemyTimer;

  private EnemyTimer timer;

  private void Start() {
    enemyTimer = GameObject.Find ("EnemyTimer");
    timer = enemyTimer.GetComponent<EnemyTimer>();
    timer.Init (60, 60);
  }

  private void Update () {
    if (Time.frameCount % 60 == 0)
    {
      timer.Decrease (1);
    }
  }
}
