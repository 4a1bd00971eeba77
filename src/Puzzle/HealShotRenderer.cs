/*
 * Flies this heal shot in a straight line to the target over 0.5 s with ease-in-out. When iTween
 * reports completion, OnShotEnd heals the player by heal, returns the object to the pool, and
 * plays the heal effect if the scene has one.
 */
using UnityEngine;

namespace Puzzle {
// HP回復
public class HealShotRenderer : ShotRenderer
{
    /// <summary>
    /// Amount added to the player's HP on arrival; it is set from code before Shot rather than in
    /// the Inspector.
    /// </summary>
    [HideInInspector]
    public int heal;

    private PlayerStatusController status;

    private HealEffect healEffect;

    protected override void Awake()
    {
        base.Awake();
        status = FindObjectOfType<PlayerStatusController>();

        healEffect = FindObjectOfType<HealEffect>();
    }

    public override void Shot(Vector3 end)
    {
        Vector3 start = transform.position;
        Vector3[] path = new Vector3[]{start, end};
        float duration = 0.5f;

        iTween.MoveTo(gameObject, iTween.Hash(
            "path", path,
            "time", duration,
            "easetype", iTween.EaseType.easeInOutQuart,
            "oncomplete", "OnShotEnd",
            "oncompletetarget", gameObject));
    }

    public override void OnShotEnd()
    {
        status.IncreaseHp(heal);
        SingletonMonoBehaviour<ObjectPool>.Instance.ReleaseGameObject(gameObject);

        if (healEffect == null) { return; }
        healEffect.Play();
    }
}

}
