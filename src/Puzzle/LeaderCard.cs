/*
 * Runs a leader card's skill during battle. SetCard decides whether the skill is usable, which a
 * friend's card is only when the follow status is Friend, and reads its duration and SP threshold;
 * SetReadyEffect must follow before Update runs. Each Update counts an active skill down and
 * removes it when time runs out. It then shows the ready effect once SP reaches the threshold
 * while the current phase is active. AddLeaderSkill starts the skill after a short delay, and the
 * pause and resume methods suspend or continue the countdown.
 */
using UnityEngine;


namespace Puzzle {
public class LeaderCard : MemberCard
{
    private LeaderSkillReady readyEffect;

    /// <summary>
    /// True while the skill countdown runs; the pause methods and skill removal clear it.
    /// </summary>
    private bool activating;
    /// <summary>
    /// Set when the ready effect is shown, and cleared when the skill starts or becomes
    /// unavailable.
    /// </summary>
    public bool canActivate { get; private set; }

    private float skillLeftTime;
    private float skillMaxTime;

    private bool isFriend;
    private bool canUseSkill;

    private long targetCount;

    private FollowStatus followStatus;

    public override void SetCard(Card card)
    {
        base.SetCard(card);
        
        var friend = SingletonMonoBehaviour<BattleSerializeData>.Instance.friend;
        // A card counts as the friend's when its userCardId matches the friend's leader card.
        isFriend = card.userCardId == friend.leaderCard.userCardId;
        if (isFriend) {
            canUseSkill = friend.status == FollowStatus.Friend; 
        } else {
            canUseSkill = true;
        }

        skillMaxTime = card.leaderSkill.effectTime;
        targetCount = card.leaderSkill.targetParam;
    }

    public void SetReadyEffect(LeaderSkillReady effect)
    {
        readyEffect = effect;
        readyEffect.SetLeaderCard(this);

        activating = false;
        canActivate = false;
    }

    // リーダースキル発動
    public void AddLeaderSkill()
    {
        // SPを消費してからリーダースキルを有効化するまで時間差を出す
        Invoke("EffectOn", 0.100f);
    }

    private void EffectOn()
    {
        skillLeftTime = skillMaxTime;
        activating = true;
        canActivate = false;
        readyEffect.Active();
    }

    private void RemoveLeaderSkill()
    {
        readyEffect.Inactive();
        SkillInvoker.RemoveLeaderSkill(card.leaderSkill);
        activating = false;
    }

    public void PauseSkillTime()
    {
        activating = false;
    }

    public void ResumeSkillTime()
    {
        // A skill with effect 0, or one not running, stays inactive when resumed.
        if (card.leaderSkill.effect == 0 || skillLeftTime <= 0.0f) {
            return;
        }
        activating = true;
    }

    protected override void Update()
    {
        base.Update();
        // If the skill is unusable, Update skips both the countdown and the ready display.
        if (!canUseSkill) {
            return;
        }

        // Worked example: with a 10 s skill, the countdown ticks until the time left reaches 0 or
        // less. RemoveLeaderSkill then clears activating, which stops further ticks.
        if (activating && skillLeftTime >= 0.0f) {
            skillLeftTime -= Time.deltaTime;
            // Skipped for a zero duration to avoid dividing by zero.
            if (skillMaxTime > 0.0f) {
                var center = SingletonMonoBehaviour<CenterDisplay>.Instance;
                center.skillActiveDisplay.SetRate(isFriend, skillLeftTime / skillMaxTime);
            }
            if (skillLeftTime <= 0.0f) {
                RemoveLeaderSkill();
            }
        }

        int sp = SingletonMonoBehaviour<BattleSerializeData>.Instance.status.playerSp;

        // With no skill, no SP threshold, or a skill already running, the ready effect stays
        // hidden.
        if (card.leaderSkill.leaderSkillId == 0 ||
            targetCount <= 0 ||
            activating) {

            readyEffect.Hide();
            return;
        }

        var phase = SingletonMonoBehaviour<PhaseSequence>.Instance.Peek();
        // A null phase counts as active, so only SP decides readiness.
        if (sp < targetCount || (phase != null && phase.state != Phase.State.Active)) {
            readyEffect.Hide();
            canActivate = false;
        } else {
            // Ready() fires once on the change to ready, not every frame.
            if (!canActivate && sp >= targetCount) {
                readyEffect.Ready();
                canActivate = true;
            }
        }
    }

    /// <summary>
    /// Same effect as PauseSkillTime.
    /// </summary>
    public void Pause()
    {
        activating = false;
    }

    public void Resume()
    {
        // Unlike ResumeSkillTime, this resumes without checking the effect; a skill not running
        // stays inactive.
        if (skillLeftTime <= 0.0f) {
            return;
        }
        activating = true;
    }
}

}
