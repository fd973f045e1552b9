/*
 * Settings panel. The privacy and service buttons are shown according to platformInfo flags. The
 * music and sound toggles start from audioSystem's flags, and each change swaps the on/off icons
 * and writes the flag back. The service button asks the owning SettingSystem to open the service
 * panel; close removes the whole system from the stage.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;
public class SettingMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Button btnService;

    [SerializeField]
    private Button btnPrivacy;

    [SerializeField]
    private Toggle Music;

    [SerializeField]
    private GameObject MusicClose;

    [SerializeField]
    private GameObject MusicOpen;

    [SerializeField]
    private Toggle Sound;

    [SerializeField]
    private GameObject SoundClose;

    [SerializeField]
    private GameObject SoundOpen;
    public override IPromise DoInit ()
    {
        app.touchSystem.Regist(btnClose, OnCloseBtnClick);
        app.touchSystem.Regist(btnService, OnServiceBtnClick);
        app.touchSystem.Regist(btnPrivacy, OnPrivacyBtnClick);
        btnPrivacy.gameObject.SetActive(app.platformSystem.platformInfo.IsHavePrivacy);
        btnService.gameObject.SetActive(app.platformSystem.platformInfo.IsShowSeviceBtn);

        app.touchSystem.Regist(Music, onMusicChanged);
        app.touchSystem.Regist(Sound, onSoundChanged);

        // Only the toggles' isOn values are set here; the on/off icon objects change only inside
        // the change handlers.
        Music.isOn = app.audioSystem.MusicOn;
        Sound.isOn = app.audioSystem.SoundOn;

        return base.DoInit();
    }

    public override IPromise DoStart ()
    {
        return base.DoStart();
    }

    public override IPromise DoStop ()
    {
        Destroy(this.gameObject);
        return base.DoStop();
    }

    # region 按键回调
    private void OnCloseBtnClick() {
        stage.RemoveBean(system);
    }

    /// <summary>
    /// The cast requires the owning system to be a SettingSystem; with any other system, `as`
    /// yields null.
    /// </summary>
    private void OnServiceBtnClick() {
        (system as SettingSystem).showService();
    }

    private void OnPrivacyBtnClick() {
        app.platformSystem.OpenPrivacy();
    }

    /// <summary>
    /// isTrue is the toggle's new state; it drives which icon is active and the music flag.
    /// </summary>
    private void onMusicChanged(bool isTrue) {
        MusicOpen.SetActive(isTrue);
        MusicClose.SetActive(!isTrue);
        app.audioSystem.MusicOn = isTrue;
    }

    private void onSoundChanged(bool isTrue) {
        SoundOpen.SetActive(isTrue);
        SoundClose.SetActive(!isTrue);
        app.audioSystem.SoundOn = isTrue;
    }
    # endregion
}
