/*
 * Counts nested lock requests and tells the handler only when the count goes from zero to one and
 * back to zero.
 */
using UnityEngine;

namespace Puzzle {
public class LockManager : MonoBehaviour {
    [SerializeField]
    private int lockCount = 0;

    private Handler handler;

    public void SetHandler(Handler handler) {
        this.handler = handler;
    }

    public bool IsLocked() {
        return lockCount > 0;
    }

    public void Lock() {
        ++lockCount;
        if (lockCount == 1 && handler != null) {
            handler.Lock();
        }
    }

    public void Unlock() {
        // An extra Unlock makes the count negative; the next Lock then only brings it to zero
        // without calling handler.Lock.
        --lockCount;
        if (lockCount == 0 && handler != null) {
            handler.Unlock();
        }
    }

    public interface Handler {
        void Lock();
        void Unlock();
    }
}
}
