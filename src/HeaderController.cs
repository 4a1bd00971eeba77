/*
 * Drives the header bar as a singleton. It fills level, stone, gold, name and an experience gauge
 * from PlayerStatus, and each frame it applies elapsed-time stamina recovery back into
 * PlayerStatus before showing stamina and a countdown. Page changes cross-fade the title sprite
 * through a coroutine. The menu panel and back button are shown or hidden on request, and the menu
 * also toggles foreground particles.
 */
using UnityEngine;
using System.Collections;
using Master;

public class HeaderController : SingletonMonoBehaviour<HeaderController> {
    private const float TITLE_TWEEN_TIME = 0.2f;
    /// <summary>
    /// Each stamina point takes 360 seconds, which is 6 minutes, to recover.
    /// </summary>
    private const int SINGLE_STAMINA_RECOVERY_SECONDS = 360;

    // 表示するテキスト
    [SerializeField]
    private NumberDisplay levelNumberDisplay;
    [SerializeField]
    private NumberDisplay stoneNumberDisplay;
    [SerializeField]
    private NumberDisplay goldNumberDisplay;
    [SerializeField]
    private GameObject LevelDetail;
    [SerializeField]
    private UILabel stoneNumberLabel;
    [SerializeField]
    private UILabel goldNumberLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UISlider gauge;
    [SerializeField]
    private UISprite pageTitle;
    [SerializeField]
    private UISprite titleSprite;
    [SerializeField]
    private GameObject menuPanel;

    [SerializeField]
    private UILabel staminaLabel;
    [SerializeField]
    private UISprite staminaGauge;
    [SerializeField]
    private UILabel recoveryTimeLabel;
    [SerializeField]
    private UILabel playerName;

    public UIButton backButton;

    private HideForegroundParticle hideParticle;

    /// <summary>
    /// hideParticle must be set here before ShowMenuButton or HideMenuButton can run. The back
    /// button starts hidden.
    /// </summary>
    void Awake() {
        backButton.gameObject.SetActive(false);
        hideParticle = GetComponent<HideForegroundParticle>();
        UpdateHeaderInfo();
        UpdateStamina();
    }

    /// <summary>
    /// Recovery is recomputed every frame, so stamina that built up while the header was not
    /// running is credited on the first frame.
    /// </summary>
    void Update() {
        UpdateStamina();
    }

    public void ShowMenuButton() {
        hideParticle.Hide();
        menuPanel.SetActive(true);
    }

    public void HideMenuButton() {
        hideParticle.Restore();
        menuPanel.SetActive(false);
    }

    public void BackToTitle() {
        Application.LoadLevel("title");
    }

    public void UpdateHeaderInfo() {
        levelLabel.text = PlayerStatus.level.ToString();
        stoneNumberLabel.text = PlayerStatus.stone.ToString();
        // The format "#,0" groups thousands, so 1234567 appears as "1,234,567", and 0 still
        // appears as "0".
        goldNumberLabel.text = string.Format("{0:#,0}", PlayerStatus.money);

        levelLabel.text = PlayerStatus.level.ToString();

        playerName.text = PlayerStatus.playerName;

        // The level lookup depends on master data, so the gauge is left unchanged until the
        // MasterInitializer reports that it is initialized.
        if (SingletonMonoBehaviour<MasterInitializer>.Instance.initialized) {
            UserLevel level = UserLevel.GetLevelFromAccumulateExp(PlayerStatus.exp);
            // The gauge shows progress within the current level. With an accumulateExp of 1000, a
            // necessaryExp of 500 and an exp of 1250, it gets 250/500, which is 0.5. InverseLerp
            // clamps the result to the range 0 to 1.
            gauge.value = Mathf.InverseLerp(0, level.necessaryExp, PlayerStatus.exp - (int)level.accumulateExp);
        }
    }

    /// <summary>
    /// staminaRecoveryTime is the Unix time from which the next point is counted. At full stamina
    /// nothing is credited and that time is not advanced.
    /// </summary>
    private void UpdateStamina() {
        if (IsStaminaMax()) {
            UpdateStaminaDisplay(0);
            return;
        }

        int staminaMax = PlayerStatus.maxStamina;
        int stamina = PlayerStatus.stamina;


        // A recovery time in the future is clamped to zero seconds elapsed, so stamina never goes
        // down here.
        float staminaOverTime = Mathf.Max(TimeUtil.UnixTime() - PlayerStatus.staminaRecoveryTime, 0);
        // Only whole intervals count, capped at the missing points. At 8/10 stamina with 800
        // seconds elapsed, 800/360 is 2, and the cap of 2 keeps it at 2.
        int recovery = Mathf.Min((int)staminaOverTime / SINGLE_STAMINA_RECOVERY_SECONDS, staminaMax - stamina);

        PlayerStatus.stamina += recovery;
        // The timestamp moves forward only by the intervals that were used, so the remainder
        // carries over. In the example, 800-720 leaves 80 seconds toward the next point.
        PlayerStatus.staminaRecoveryTime += recovery * SINGLE_STAMINA_RECOVERY_SECONDS;


        long elapsedSeconds = TimeUtil.UnixTime() - PlayerStatus.staminaRecoveryTime;
        // Continuing the example, 360-80 gives 280 seconds remaining. If the stamina just reached
        // its maximum, the display shows the MAX text instead.
        UpdateStaminaDisplay(SINGLE_STAMINA_RECOVERY_SECONDS - (int)elapsedSeconds);
    }

    private bool IsStaminaMax() {
        return PlayerStatus.stamina >= PlayerStatus.maxStamina;
    }

    /// <summary>
    /// The label reads "stamina/max". The fill amount is the clamped fraction, so 8 of 10 gives
    /// 0.8.
    /// </summary>
    private void UpdateStaminaDisplay(int remainingSeconds) {
        int stamina = PlayerStatus.stamina;
        int staminaMax = PlayerStatus.maxStamina;
        staminaLabel.text = string.Format("{0}/{1}", stamina, staminaMax);
        staminaGauge.fillAmount = Mathf.InverseLerp(0, staminaMax, stamina);

        if (IsStaminaMax()) {
            recoveryTimeLabel.text = "行動力MAX";
        } else {
            // The text shows minutes and two-digit seconds, so 280 seconds appears as 4分40秒.
            recoveryTimeLabel.text = string.Format("{0}分{1:00}秒で回復", (remainingSeconds / 60), (remainingSeconds % 60));
        }
    }

    /// <summary>
    /// Menu and StageSelect hide the title by setting its alpha to 0. The other listed pages
    /// animate to their sprite. A status that is not listed leaves the title unchanged.
    /// </summary>
    public void SetPageTitle(PageStatus status) {
        switch (status) {
            case PageStatus.Menu:
                pageTitle.alpha = 0.0f;
                break;
            case PageStatus.StageSelect:
                pageTitle.alpha = 0.0f;
                break;
            case PageStatus.Card:
                ChangeTitleSprite("title_card");
                break;
            case PageStatus.Shop:
                ChangeTitleSprite("title_shop");
                break;
            case PageStatus.Gacha:
                ChangeTitleSprite("title_gacha");
                break;
            case PageStatus.Friend:
                ChangeTitleSprite("title_friend");
                break;
            case PageStatus.Present:
                ChangeTitleSprite("title_present");
                break;
            case PageStatus.Capture:
                ChangeTitleSprite("title_capture");
                break;
            case PageStatus.Setting:
                ChangeTitleSprite("title_setting");
                break;
            case PageStatus.Rule:
                ChangeTitleSprite("title_rule");
                break;
            case PageStatus.SerialCode:
                ChangeTitleSprite("title_serialcode");
                break;
        }
    }

    public void ChangeTitleSprite(string spriteName) {
        StartCoroutine(AnimateTitleSprite(spriteName));
    }

    /// <summary>
    /// The tween plays in reverse for 0.2 seconds to fade the sprite out. The sprite is swapped
    /// while it is invisible, pageTitle's alpha is restored (it may have been zeroed for Menu or
    /// StageSelect), and the tween then plays forward to fade back in.
    /// </summary>
    private IEnumerator AnimateTitleSprite(string spriteName) {
        TweenAlpha titleTweenAlpha = titleSprite.GetComponent<TweenAlpha>();
        titleTweenAlpha.duration = TITLE_TWEEN_TIME;
        titleTweenAlpha.PlayReverse();

        yield return new WaitForSeconds(TITLE_TWEEN_TIME);

        pageTitle.alpha = 1.0f;
        titleSprite.spriteName = spriteName;

        titleTweenAlpha.PlayForward();
    }

    public void ShowBackButton() {
        backButton.gameObject.SetActive(true);
    }

    public void HideBackButton() {
        backButton.gameObject.SetActive(false);
    }

}
