/*
 * Shows one role in the role list. Assigning role loads its icon and career background, subscribes
 * to STATUS_CHANGE and draws the lock, mask and in-use label from the status. A click selects the
 * role for browsing and raises an item change. A role with status 2 is also put into use by
 * command.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleInfoItemMediator : BaseMediator
{
    public Button Btn;
    public Image Icon;
    public GameObject Lock;
    public GameObject ImgMask;
    public Text State;


    [SerializeField]
    private Image RoleBg;

    private RoleInfo _role;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(Btn, OnClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Expects role to have been assigned, since the listener being removed was added by the
        // role setter.
        role.unregist(RoleInfo.STATUS_CHANGE, OnStatusChange);
        return base.DoStop();
    }

    private void OnClick()
    {
        if (role.status == 2)
        {
            new ChangeUseHeroCmd(app).Send(role);
        }
        // During guide step 7, a click closes that step and advances the index to 8.
        if (app.appData.guideData.isInStep(7))
        {
            app.appData.guideData.closeIndex = 7;
            app.appData.guideData.guideIndex = 8;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("21", "1");
        }
        app.appData.userInfo.selectRoleId = role.roleId;
        app.appData.userInfo.commit();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
    }

    public RoleInfo role
    {
        get
        {
            return _role;
        }

        set
        {
            _role = value;
            Icon.sprite = app.assetSystem.LoadRoleIconAsset(role.config.Icon);
            role.regist(RoleInfo.STATUS_CHANGE, OnStatusChange);
            RoleBg.sprite = app.assetSystem.LoadRoleBgAsset((int)role.config.Career);
            OnStatusChange();
        }
    }

    void OnStatusChange(params object[] obj)
    {
        // Status 0 shows the lock and mask, status 3 shows "使用中", and any other status clears all
        // three.
        Lock.SetActive(role.status == 0);
        State.text = role.status == 3 ? "使用中" : "";
        ImgMask.SetActive(role.status==0);
    }
}
