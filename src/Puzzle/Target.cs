/*
 * Keeps a lock-on marker over the selected enemy, converting the enemy's world target position
 * into UI coordinates every frame. SetEnemy ignores reselection of the current enemy. Otherwise it
 * shows the marker, plays a sound and restarts the lock animation. Update drops the enemy once it
 * is no longer targetable and hides every child.
 */
using UnityEngine;

namespace Puzzle {
    public class Target : MonoBehaviour {
        [SerializeField] private GameObject targetPrefab;
        private Enemy enemy;
        private UIRootScale scaler;
        private GameObject _targetObject;
        GameObject targetObject {
            get {
                // The marker is instantiated on first access and reused afterwards.
                return _targetObject ?? (_targetObject = NGUITools.AddChild(gameObject, targetPrefab));
            }
        }
        private Animator targetAnimator;

	public void Awake() {
	    scaler = UnityEngine.Object.FindObjectOfType<UIRootScale>();
	}

        public void SetEnemy(Enemy enemy) {
            if (this.enemy == enemy) {
                return;
            }
            this.enemy = enemy;
	    targetObject.SetActive(true);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se044");
            Animator anim = targetObject.GetComponent<Animator>();
            // Layer -1 with normalized time 0 restarts the lock animation from its beginning.
            anim.Play("eff_TargetLock", -1, 0);
        }

        public void UnsetEnemy() {
            enemy = null;
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se045");
	    targetObject.SetActive(false);
        }

	void Update() {
	    if (enemy == null) {
		// Hides every direct child, not only the marker.
		SetActiveRecursive(false);
		return;
	    }
	    if (!enemy.IsTargetable()) {
		// Clearing the enemy here plays no unset sound. It also means a later SetEnemy with the
		// same enemy runs in full again.
		enemy = null;
		SetActiveRecursive(false);
		return;
	    }
	    SetActiveRecursive(true);
	    transform.localPosition = scaler.WorldToUIPosition(enemy.GetTargetPosition());
	}

	void SetActiveRecursive(bool active) {
	    foreach (Transform t in transform) {
		t.gameObject.SetActive(active);
	    }
	}
    }
}
