/*
 * Temporarily hides foreground particles. Hide takes the subclass's Foreground objects, records
 * the play state and time of each system that is not stopped, and deactivates its object. Restore
 * reactivates each recorded system, re-simulates it to the saved time and plays it again if it was
 * playing. Restore only has an effect after Hide, and a second Hide replaces the saved list.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

// 前景に透過させるパーティクルを一時的に非表示にするクラス
public abstract class HideForegroundParticle : MonoBehaviour
{
    protected abstract IEnumerable<Foreground> GetParticles();

    private IList<ParticleState> particles;

    // 演出などで隠したい場合にはこちらを使うこと
    public void Hide()
    {
        // ToList runs the query at once, so the snapshots are taken and the objects deactivated
        // inside Hide rather than lazily later.
        particles =
            GetParticles()
                .Where(p => !p.particleSystem.isStopped)
                .Select(p => {
                    var state = new ParticleState(p.particleSystem);
                    p.gameObject.SetActive(false);
                    return state;
                })
                .ToList();
    }

    // 隠した前景パーティクルを再表示する
    public void Restore()
    {
        if (particles == null) { return; }
        foreach (var p in particles) {
            p.Restore();
        }
        // Clearing the list makes a repeated Restore do nothing.
        particles.Clear();
    }

    // パーティクルの状態を保存しておくためのクラス
    private class ParticleState
    {
        private ParticleSystem particleSystem;
        private bool isPlaying;
        private float time;

        public ParticleState(ParticleSystem particle)
        {
            particleSystem = particle;
            isPlaying = particle.isPlaying;
            time = particleSystem.time;
        }

        public void Restore()
        {
            if (particleSystem == null) { return; }
            if (particleSystem.gameObject == null) { return; }
            particleSystem.gameObject.SetActive(true);
            // Simulate fast-forwards the reactivated system to its saved time, so the particles
            // come back in roughly the state they were hidden in.
            particleSystem.Simulate(time);
            if (isPlaying) {
                particleSystem.Play();
            }
        }
    }
}
