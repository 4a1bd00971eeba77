/*
 * Base behaviour for a battle enemy. Init loads master data into stats and an attack timer, Start
 * builds the status gauge, and each Update counts the timer down, attacking the player at zero,
 * and toggles a status-down effect. Hits are queued by AddDamage and applied one at a time by
 * SyncHP, which explodes the enemy when HP reaches zero. Explode then schedules either the
 * stage-clear effect or an item drop before marking the enemy Dead. Subclasses supply the gauge,
 * the attack, the damage reaction and the explosion sound.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Puzzle {

// 全ての敵の親クラス
public abstract class Enemy : MonoBehaviour {
	[SerializeField]
	private GameObject ExplosionPrefab;

	[SerializeField]
	private GameObject skillDownEffectPrefab;

	[SerializeField]
	private GameObject damagePosition;
	[SerializeField]
	private GameObject targetPosition;

	[SerializeField]
	private GameObject modelRoot;
	public Transform hitEffectRoot;

	/// <summary>
	/// Stats as loaded from master data; attack damage and the gauge's maximum HP come from here,
	/// while status carries the current HP.
	/// </summary>
	private BattleStatus basicStatus;
	[SerializeField]
	private BattleStatus status;
	/// <summary>
	/// True only after the delayed SetDestroyed call, not at the moment HP reaches zero.
	/// </summary>
	public bool Dead { get { return state == State.Dead; } }
	public int Hp {
		get { return status.hp; }
		set { status.hp = value; }
	}
	public float maxDuration { get; private set; }
	public float Duration { get; private set; }
	public Piece.Type weakType { get { return master.weakType; } }
	public Piece.Type resistType { get { return master.resistType; } }

	// JSON から取得する情報
	protected Response.EnemyParty enemyData;
	protected Master.EnemyParty master;
	private IList<Master.EnemyAbnormalCondition> abnormals;

	/// <summary>
	/// Moves Live → Explosion in Explode, then → Dead when SetDestroyed is invoked.
	/// </summary>
	protected enum State {
		Live,
		Explosion,
		Dead,
	}
	protected State state;

	/// <summary>
	/// Set by Pause; it stops only the attack countdown, and the status-down check in UpdateStatus
	/// still runs.
	/// </summary>
	protected bool ignoreUpdate;
	/// <summary>
	/// Hits queued by AddDamage that SyncHP has not yet applied.
	/// </summary>
	protected Queue<int> damages;
	protected EnemyStatus statusDisplay;

	private ParticleSystem skillDownEffect;
	/// <summary>
	/// The status-down value seen last frame, so the effect is started or stopped only when it
	/// changes.
	/// </summary>
	private bool statusDown;

	protected Phase phase;
	protected DropItem dropItem;

	#region virtual function

	protected virtual void Awake()
	{
		damages = new Queue<int>();
		ignoreUpdate = false;
		statusDown = false;

		state = State.Live;

		dropItem = FindObjectOfType<DropItem>();
	}
	public virtual void Init(Phase phase, Response.EnemyParty info)
	{
		this.phase = phase;

		this.enemyData = info;
		master = info.master;

		abnormals = Master.EnemyAbnormalCondition.GetAbnormalCondition(master.enemyPartyId)
		                                         .ToList();

		basicStatus = new BattleStatus((int)master.atk, (int)master.def, 0, (int)master.hp);
		status = new BattleStatus(basicStatus);

		maxDuration = master.atkTime;
		// Only the first attack waits a random 1 to 1.3 times atkTime (atkTime 5 gives 5 to 6.5
		// s). Later cycles use exactly maxDuration via ResetTimer.
		this.Duration = maxDuration * Random.Range(1f, 1.3f);

		// 位置
		transform.position = info.master.Position();
	}
	protected virtual void Start()
	{
		// Init must have run before Start, because the gauge position and the maximum time come
		// from master and basicStatus.
		statusDisplay = CreateEnemyStatus((int)master.gaugePosition);
		statusDisplay.Init(basicStatus.hp, maxDuration);

		var effect = NGUITools.AddChild(statusDisplay.gameObject, skillDownEffectPrefab);
		effect.transform.localPosition += new Vector3(0f, 200f,  0f);
		skillDownEffect = effect.GetComponent<ParticleSystem>();
		// Starts stopped; UpdateStatus plays it while the leader skill lowers enemy status.
		skillDownEffect.Stop();
	}
	protected virtual void Update()
	{
		UpdateTime();
		UpdateStatus();
	}
	protected abstract EnemyStatus CreateEnemyStatus(int position);
	protected abstract void Attack();
	protected abstract void Damage();
	protected abstract void PlayExplosionSE();

	private void UpdateTime()
	{
		// statusDisplay is null before Start and once Explode has destroyed the gauge, so an
		// exploding enemy no longer attacks.
		if (ignoreUpdate || statusDisplay == null) {
			return;
		}

		// The leader skill's timeScale sets the countdown rate; for example, 0.5 makes each second
		// of play use up half a second.
		Duration -= Time.deltaTime * SingletonMonoBehaviour<SkillParamManager>.Instance.leader.timeScale;
		statusDisplay.SetDelay(SingletonMonoBehaviour<SkillParamManager>.Instance.leader.EnemyDelay());
		// The gauge shows elapsed time. Duration can exceed maxDuration after Delay or the
		// randomized first wait, which gives a negative elapsed value.
		statusDisplay.UpdateTime(maxDuration - Duration);

		// Any overshoot below zero is dropped, because ResetTimer sets Duration back to exactly
		// maxDuration.
		if (Duration <= 0.0f) {
			Attack();
			ResetTimer();
		}
	}
	private void UpdateStatus()
	{
		if (statusDisplay == null) {
			return;
		}
		bool down = SingletonMonoBehaviour<SkillParamManager>.Instance.leader.EnemyStatusDown();
		if (down == statusDown) {
			// 変わってなかったら処理しない
			return;
		}
		if (down) {
			skillDownEffect.Play();
		} else {
			skillDownEffect.Stop();
		}
		statusDown = down;
	}

	protected virtual void Explode()
	{
		// This guard means later calls do nothing once the enemy has started exploding.
		if (state != State.Live) {
			return;
		}
		state = State.Explosion;
		modelRoot.SetActive(false);
		if (statusDisplay != null) {
			Destroy(statusDisplay.gameObject);
		}

		var effect = Instantiate(ExplosionPrefab, GetDamagePosition(), Quaternion.identity) as GameObject;
		effect.transform.position = GetDamagePosition();
		Destroy(effect, 3.0f);
		PlayExplosionSE();

		// On the clearing stage the clear effect plays at 1.5 s and Dead follows 1 s later.
		// Otherwise the item drops at 1 s and Dead comes at 3 s. Invoke finds these methods by
		// their string names.
		if (phase.IsClearStage()) {
			Invoke("CallClearEffect", 1.5f);
		} else {
			Invoke("DropItem", 1.0f);
			Invoke("SetDestroyed", 3.0f);
		}
	}
	private void CallClearEffect()
	{
		SingletonMonoBehaviour<StageClearEffect>.Instance.Play();
		Invoke("SetDestroyed", 1.0f);
	}
	private void SetDestroyed()
	{
		state = State.Dead;
	}
	#endregion

	public bool IsTargetable()
	{
		// Pending damage counts toward death. For example, Hp 100 with 60 and 50 queued sums to
		// 110, so the enemy is no longer targetable.
		return state == State.Live &&
			(damages.Sum() < Hp);
	}

	private void ResetTimer()
	{
		Duration = maxDuration;
	}

	public virtual void Pause()
	{
		ignoreUpdate = true;
	}

	public virtual void Resume()
	{
		ignoreUpdate = false;
	}

	public virtual void Reset()
	{
		// Drops hits that were queued but not applied, and restarts the attack countdown.
		damages.Clear();
		ResetTimer();
	}

	#region Attack
	public void AttackPlayer()
	{
		if (Hp <= 0) {
			return;
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se028");

		// Each attack applies at most one abnormal condition.
		var cond = RandomSelectCondition();
		if (cond != null) {
			AddAbnormalCondition(cond.abnormal);
		}

		SingletonMonoBehaviour<PlayerStatusController>.Instance.DecreaseHp(basicStatus.atk);
	}
	private Master.EnemyAbnormalCondition RandomSelectCondition()
	{
		foreach (var cond in abnormals) {
			// Random.Range with ints excludes the upper bound, so rate is out of 1000 and entries
			// are tried in order. With two entries at 500 each, the first fires 50% of the time,
			// the second 25%, and neither 25%.
			if (Random.Range(0, 1000) < cond.rate) {
				return cond;
			}
		}
		return null;
	}
	private void AddAbnormalCondition(Master.AbnormalCondition cond)
	{
		// Condition types not listed here have no effect.
		switch (cond.type) {
		case Master.AbnormalCondition.Type.Obstacle:
			SingletonMonoBehaviour<PieceContainer>.Instance
				.MakeObstaclePieces(cond.RandomCount());
			break;

		case Master.AbnormalCondition.Type.SPDown:
			SingletonMonoBehaviour<SynchroController>.Instance
				.Down(cond.RandomCount());
			break;

		case Master.AbnormalCondition.Type.StatusStan:
		case Master.AbnormalCondition.Type.MemberSkillStan:
			SingletonMonoBehaviour<DeckController>.Instance
				.AddAbnormalCondition(cond);
			break;
		}
	}
	#endregion
	
	public bool AddDamage(int atk, Piece.Type type)
	{
		if (Hp < 0) {
			return false;
		}

		float scale = 1.0f;
		if (type == weakType) {
			scale = 2.0f;
		} else if (type == resistType) {
			scale = 0.5f;
		}

		float def = status.def * SingletonMonoBehaviour<SkillParamManager>.Instance.GetEnemyDefScale();
		// Defence is scaled by the skill manager, subtracted, and then the weak or resist factor
		// applies. For example, atk 100 against def 40 on a weak type gives 120, and 55 against 40
		// on a resist type gives 7.5, truncated to 7. Any result below 1 becomes 1.
		int damage = (int)Mathf.Max(((atk - def) * scale), 1f);
		// The hit is only queued here; HP changes when SyncHP dequeues it.
		damages.Enqueue(damage);
		return true;
	}
	public void Delay(float delayDuration)
	{
		// A positive delay pushes the next attack back by that many seconds.
		Duration += delayDuration;
	}

	/// <summary>
	/// Applies one queued hit per call and returns its damage, or -1 when nothing is queued or the
	/// gauge no longer exists.
	/// </summary>
	public int SyncHP()
	{
		if (damages.Count == 0) {
			return -1;
		}
		if (statusDisplay == null) {
			// Once the gauge is gone, for example after Explode, the remaining queued hits are
			// discarded.
			damages.Clear();
			return -1;
		}
		// ダメージ受ける
		int damage = damages.Dequeue();

		// HP減少
		Hp -= damage;
		statusDisplay.DecreaseHp(damage);
		Damage();

		if (Hp <= 0.0f) {
			Explode();
		}

		return damage;
	}

	// 攻撃を受けた時のエフェクト
	public void DamageEffect(Piece.Type elementType, Vector3 position, bool limitCount)
	{
		// 同時にいっぱい出ると見にくいので制限する
		if (limitCount && (6 <= hitEffectRoot.childCount)) {
			return;
		}

		string se = string.Empty;
		switch (elementType) {
		case Piece.Type.Purple:
			se = "se021";
			break;
		case Piece.Type.Orange:
			se = "se022";
			break;
		case Piece.Type.Red:
			se = "se023";
			break;
		default:
			// For other types the sound name stays empty, but the hit effect is still spawned if a
			// prefab exists.
			Debug.LogError(string.Format("Invalid spriteType({0}) is passed.", elementType));
			break;
		}

		var prefab = SingletonMonoBehaviour<HitPrefabNode>.Instance.GetPrefab(elementType);
		if (prefab == null) {
			return;
		}

		// ロボットのエフェクト
		var effect = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		effect.transform.parent = hitEffectRoot;
		Destroy(effect, 1.0f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(se);
	}

	// アイテム
	protected void DropItem()
	{
		// Called through Invoke by name from Explode.
		if (enemyData.drop == null) {
			return;
		}

		var drop = enemyData.drop;
		switch (drop.type) {
		case Response.Drop.Type.Card:
		{
			Master.Card card = Master.Card.Find(drop.rewardId);
			dropItem.DropCard((int)card.rarityId, GetTargetPosition());
			break;
		}
		case Response.Drop.Type.Coin:
			dropItem.DropCoin(drop.GetMoney(), GetTargetPosition());
			break;
		}
	}

	#region getter
	public Vector3 GetDamagePosition()
	{
		return damagePosition.transform.position;
	}

	// 死んだ時のエフェクトはモッサリするのでずらす
	public Vector3 GetNoisyDamagePosition()
	{
		Vector3 position = GetDamagePosition(); 
		// Adds a random offset of up to ±5 units on x and y.
		position.x += UnityEngine.Random.Range(-5f, 5f);
		position.y += UnityEngine.Random.Range(-5f, 5f);
		return position;
	}

	public Vector3 GetTargetPosition()
	{
		return targetPosition.transform.position;
	}
	/// <summary>
	/// Returns null by default; subclasses such as Hobber return their own renderers.
	/// </summary>
	public virtual Renderer[] GetRenderer()
	{
		return null;
	}
	#endregion
}

}
