/*
 * Keeps a singleton count of elapsed milliseconds that runs only while unpaused and stops at
 * 599999. Awake unpauses it, Start zeroes it, and callers read the count with GetTime.
 */
using UnityEngine;

public class GameTimer : SingletonMonoBehaviour<GameTimer>
{
    private const long MAX_LIMIT_TIME = 599999;

    private float milliseconds;

    private bool paused;

    private void Awake() { Resume(); }
    private void Start() { Reset(); }

    private void Update()
    {
        if (paused) { return; }

        milliseconds += Time.deltaTime * 1000;

        // Without the cap the count would keep growing; 599999 ms is just under ten minutes.
        if (milliseconds > MAX_LIMIT_TIME) { milliseconds = MAX_LIMIT_TIME; }
    }

    public void Pause() { paused = true; }

    public void Resume() { paused = false; }

    public float GetTime() { return milliseconds; }

    public void Reset() { milliseconds = 0; }
}
