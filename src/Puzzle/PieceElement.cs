/*
 * Plays the visual effects for one piece. The burst, break and change effects are taken from the
 * widget pool, parented to the piece container at this object's local position and returned to the
 * pool after one second. An obstacle particle is created as a child on first use, played briefly
 * and then paused, stopped by burst and break, and stopped and cleared when the object is
 * disabled.
 */
using UnityEngine;


namespace Puzzle {
public class PieceElement : MonoBehaviour {

    [SerializeField] private GameObject BrustPrefab;
	[SerializeField] private GameObject BreakPrefab;
	[SerializeField] private GameObject ObstaclePrefab;
	private ParticleSystem obstacleParticle;
	[SerializeField] private GameObject changeEffectPrefab;

	public void Burst() {
        ObstacleParticle.Stop();
		var obj = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget(BrustPrefab, PieceContainer.Instance.gameObject);
		// The effect lives under the container, not under this object, and only copies its local
		// position.
		obj.transform.localPosition = transform.localPosition;
		SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(obj, 1f);
    }
    
    public void BreakPiece() {
        ObstacleParticle.Stop();

        ObstacleParticle.gameObject.SetActive(false);

		var obj = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget(BreakPrefab, PieceContainer.Instance.gameObject);
		obj.transform.localPosition = transform.localPosition;
		SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(obj, 1f);
    }

	/// <summary>
	/// Built on first access, so Burst or BreakPiece on a piece that never showed the obstacle
	/// effect still creates the particle before stopping it.
	/// </summary>
	private ParticleSystem ObstacleParticle {
		get { 
			if (obstacleParticle == null) {
				var p = NGUITools.AddChild(gameObject, ObstaclePrefab);
				obstacleParticle = p.GetComponent<ParticleSystem>();
			}
			return obstacleParticle;
		}
	}

    public void PlayObstacleEffect() {
        ObstacleParticle.gameObject.SetActive(true);
        ObstacleParticle.Play();
		// The obstacle particle runs for 0.8 seconds, then pauses, so the particles already
		// emitted stay on screen.
		Invoke("StopObstacle", 0.8f);
    }

	private void StopObstacle() {
        ObstacleParticle.Pause();
	}

    private void OnDisable()
    {
        // The field is checked instead of the property so that disabling never creates the
        // particle.
        if (obstacleParticle != null) {
            ObstacleParticle.Stop();
            ObstacleParticle.Clear();
        }
    }

	public void ChangeEffect() {
		var obj = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget(changeEffectPrefab, PieceContainer.Instance.gameObject);
		obj.transform.localPosition = transform.localPosition;
		SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(obj, 1f);
	}
}
}
