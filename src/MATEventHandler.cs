/*
 * Routes static calls through one lazily created events object; both platform classes have empty
 * InitMAT bodies and Login does nothing.
 */
using UnityEngine;

public class IOSMATEvents : MATEvents {

    public IOSMATEvents() {
    }

    // MAT SDKの初期化
    public void InitMAT() {
    }
}

public class AndroidMATEvents : MATEvents {

    public AndroidMATEvents() {
    }

    // MAT SDKの初期化
    public void InitMAT() {
    }
}

public class MATEventHandler : MonoBehaviour {
    private static MATEvents _events;

    private static MATEvents events {
        get {
            if (_events == null) {
                // Creates the Android variant on first use whatever the platform; later calls
                // reuse it.
                _events = new AndroidMATEvents();
            }
            return _events;
        }
    }

    public static void Init() {
        events.InitMAT();
    }

    public static void Login() {
    }
}
