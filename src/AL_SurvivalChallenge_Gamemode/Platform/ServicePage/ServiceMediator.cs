/*
 * Customer service panel that shows platformInfo.Contact. The copy button puts that same text on
 * the clipboard, and the privacy button appears only when IsHavePrivacy is set. Close removes only
 * this mediator from its system, not the system from the stage. When SettingSystem.showService
 * opened it, the settings view therefore stays.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
public class ServiceMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Button btnCopy;

    [SerializeField]
    private Button btnPrivacy;

    [SerializeField]
    private Text TextEmail;
    public override IPromise DoInit ()
    {
        app.touchSystem.Regist(btnClose, OnCloseBtnClick);
        app.touchSystem.Regist(btnCopy, OnCopyBtnClick);
        app.touchSystem.Regist(btnPrivacy, OnPrivacyBtnClick);

        TextEmail.text = app.platformSystem.platformInfo.Contact;
        btnPrivacy.gameObject.SetActive(app.platformSystem.platformInfo.IsHavePrivacy);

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
        system.RemoveBean(this);
    }

    private void OnCopyBtnClick() {
        app.platformSystem.SetClipboardData(app.platformSystem.platformInfo.Contact);
    }

    private void OnPrivacyBtnClick() {
        app.platformSystem.OpenPrivacy();
    }
    # endregion
}
