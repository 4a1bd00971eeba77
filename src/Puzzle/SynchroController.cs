/*
 * Tracks the player's SP. UpdateSp writes the new total to the battle status and moves the gauge
 * by the same delta, and Down also plays a hit particle. Init must run before Down, because Init
 * creates hitEffect.
 */
using UnityEngine;

namespace Puzzle {
    public class SynchroController : SingletonMonoBehaviour<SynchroController> {
        [SerializeField] private GameObject hitPrefab;
        [SerializeField] private SynchroGauge gauge;
	private ParticleSystem hitEffect;
	
	public void Init() {
	    gauge.Init(0, 400);
	    GameObject child = NGUITools.AddChild(gameObject, hitPrefab);
	    hitEffect = child.GetComponent<ParticleSystem>();
	}

	public void UpdateSp(int delta) {
	    GameStatus data = SingletonMonoBehaviour<BattleSerializeData>.Instance.status;
	    data.SetSp(data.playerSp + delta);
	    if (delta > 0) {
                gauge.Increase(delta);
            } else {
                gauge.Decrease(-delta);
            }
	}

	public void Down(int delta) {
	    UpdateSp(-delta);
	    hitEffect.Play();
	}
    }
}
