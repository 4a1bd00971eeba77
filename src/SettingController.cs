/*
 * Settings page for background music, sound effects and vibration. Show activates the page and
 * copies the stored flags into local fields and the toggle boxes. Each toggle handler flips its
 * field, redraws its box and writes the new value back through Settings. It then plays a decision
 * sound when switched on or a cancel sound when switched off. Name and comment changes are handed
 * to a separate window.
 */
using UnityEngine;

public class SettingController : SubMenuController
{

    [SerializeField]
    private GameObject settingPage;

    [SerializeField]
    private SettingBoxScript bgmBox;

    [SerializeField]
    private SettingBoxScript seBox;

    [SerializeField]
    private SettingBoxScript vibrationBox;

    [SerializeField]
    private ChangeUserNameWindowController changeUserNameWindow;

    bool bgmOn;
    bool seOn;
    bool vibrationOn;


    public override void Show()
    {
        // page must be assigned before ActivePage, which activates whatever page holds.
        page = settingPage;
        ActivePage();
        InitSetting();

    }
    public override void Hide()
    {
        InactivePage();
    }

    /// <summary>
    /// The empty override makes moving to this same page a no-op.
    /// </summary>
    public override void MoveToSetting() {}

    private void InitSetting()
    {
        bgmOn = Settings.IsBgmOn();
        seOn = Settings.IsSeOn();
        vibrationOn = Settings.IsVibrationOn();

        bgmBox.SetButtonStatus(bgmOn);
        seBox.SetButtonStatus(seOn);
        vibrationBox.SetButtonStatus(vibrationOn);
    }


    public void BGMButton()
    {
        bgmOn = !bgmOn;
        bgmBox.SetButtonStatus(bgmOn);
        Settings.SetBgm(bgmOn);

        if (!bgmOn)
        {
            AudioManager.Instance.StopBgm();
        }else{
            // Turning music back on always restarts the battle1 track, not whatever was playing
            // before.
            AudioManager.Instance.PlayBgm("battle1");
        }
        PlayTapSE(bgmOn);


    }

    public void SEButton()
    {
        seOn = !seOn;
        seBox.SetButtonStatus(seOn);
        Settings.SetSe(seOn);
        PlayTapSE(seOn);
    }

    public void VibrationButton()
    {
        vibrationOn = !vibrationOn;
        vibrationBox.SetButtonStatus(vibrationOn);
        Settings.SetVibration(vibrationOn);
        PlayTapSE(vibrationOn);
    }

    public void ChangeUserNameButton()
    {
        changeUserNameWindow.ShowChangeNameWindow();
    }

    public void ChangeCommentButton()
    {
        changeUserNameWindow.ShowChangeCommentWindow();
    }

    public void PlayTapSE(bool isDecision)
    {
        if (isDecision)
        {
            DecisionSound.PlaySE();
        }
        else
        {
            CancelSound.PlaySE();
        }
    }


}
