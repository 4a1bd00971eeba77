/*
 * Gives subclasses polled checks of the first touch's phase; the Start and Update bodies are
 * empty, so subclasses call these from their own code.
 */
using U = UnityEngine;
using C = System.Collections;
using Collections = System.Collections.Generic;
using Coroutine = System.Collections.IEnumerator;
using Linq = System.Linq.Enumerable;

public class InputController : U::MonoBehaviour {

    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    /// <summary>
    /// Returns false with no touch; otherwise only touches[0] is read, so a second finger's start
    /// is ignored.
    /// </summary>
    protected bool TouchBegan() {
        if (U::Input.touchCount == 0) {
            return false;
        }

        U::Touch touch = U::Input.touches[0];
        return touch.phase == U::TouchPhase.Began;
    }

    protected bool TouchMoved() {
        if (U::Input.touchCount == 0) {
            return false;
        }

        U::Touch touch = U::Input.touches[0];
        return touch.phase == U::TouchPhase.Moved;
    }

    /// <summary>
    /// Ended is reported only on the frame the finger lifts, so callers must poll every frame to
    /// catch it.
    /// </summary>
    protected bool TouchEnded() {
        if (U::Input.touchCount == 0) {
            return false;
        }

        U::Touch touch = U::Input.touches[0];
        return touch.phase == U::TouchPhase.Ended;
    }
}
