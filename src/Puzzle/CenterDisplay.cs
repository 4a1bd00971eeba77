/*
 * Manages the centre strip of the battle screen, whose grid holds the countdown, the timer and the
 * leader-skill display. Start runs for the object's lifetime, centring the next active grid child
 * every two seconds. CountDown adds a countdown display and plays its ready animation. StartTimer
 * adds the timer a second later and resets GameTimer. skillActiveDisplay is built on first use
 * together with its effect.
 */
using UnityEngine;
using System.Collections;

namespace Puzzle
{
    public class CenterDisplay : SingletonMonoBehaviour<CenterDisplay>
    {
        [SerializeField] private GameObject CountDownPrefab;
        [SerializeField] private GameObject TimerPrefab;
        [SerializeField] private GameObject LeaderSkillActivePrefab;
        [SerializeField] private GameObject skillActiveEffectPrafab;

        [SerializeField] private UIGrid grid;
        [SerializeField] private UICenterOnChild centerOn;

        private SkillActiveDisplay _skillActiveDisplay;

        public SkillActiveDisplay skillActiveDisplay
        {
            get
            {
                // First read builds both objects, the effect under this object and the display in
                // the grid, then repositions the grid; later reads return the same display.
                if (this._skillActiveDisplay == null)
                {
                    var effect = NGUITools.AddChild(gameObject, skillActiveEffectPrafab);
                    var display = NGUITools.AddChild(grid.gameObject, LeaderSkillActivePrefab);
                    this._skillActiveDisplay = display.GetComponent<SkillActiveDisplay>();
                    this._skillActiveDisplay.effect = effect;
                    grid.Reposition();
                }
                return this._skillActiveDisplay;
            }
        }

        private IEnumerator Start()
        {
            var index = 0;
            while (true)
            {
                var count = this.grid.transform.childCount;
                if (count == 0)
                {
                    // Waits while the grid is empty, since the modulo below would throw on a count
                    // of zero.
                    yield return new WaitForEndOfFrame();
                    continue;
                }
                index++;
                // index is raised before use, so with 3 children the order is 1, 2, 0, 1, and with
                // one child it stays 0.
                index %= count;
                var obj = this.grid.transform.GetChild(index).gameObject;
                if (!obj.activeSelf)
                {
                    // Inactive children are skipped a frame each, so the loop yields even when
                    // every child is inactive.
                    yield return new WaitForEndOfFrame();
                    continue;
                }
                this.centerOn.CenterOn(obj.transform);
                // WaitForSeconds uses scaled time, so the rotation stops while Time.timeScale is
                // 0.
                yield return new WaitForSeconds(2);
            }
        }

        public void CountDown()
        {
            var countDown = NGUITools.AddChild(grid.gameObject, CountDownPrefab);
            this.centerOn.Recenter();
            var displayScript = countDown.GetComponent<CountDownDisplay>();
            displayScript.ShowReady();
        }

        public void StartTimer()
        {
            // Runs one second later through Invoke, so the method name string must match
            // DelayedStartTimer.
            this.Invoke("DelayedStartTimer", 1);
        }
        void DelayedStartTimer()
        {
            NGUITools.AddChild(grid.gameObject, TimerPrefab);
            this.grid.Reposition();
            this.centerOn.Recenter();
            SingletonMonoBehaviour<GameTimer>.Instance.Reset();
        }
    }
}
