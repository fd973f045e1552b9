/*
 * Hosts the role-and-equipment window. It offsets the frame by the banner and notch heights,
 * registers the role, equipment and currency child mediators, and switches between the role and
 * equipment panels with two toggles. DoStart opens the panel chosen by RoleAndEquipData.initIndex
 * (0 for role, otherwise equipment) and may advance the guide. DoStop raises the guide index to at
 * least 10 and resets selectRoleId to roldId. Horizontal drags rotate the role preview through
 * UIRoleSystem's data.
 */
using DG.Tweening;
using RoleAndEquip;
using StarkSDKSpace;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RoleAndEquipMediator : BaseMediator,IDragHandler
{
    public RectTransform adapter;
    public Button btnClose;
    public Toggle roleToggle;
    public Toggle equipToggle;
    public RawImage role;

    public EquipMediator equipMediator;
    public RoleInfoMediator roleMediator;
    public CurrencyViewMediator currenctMediator;
    /// <summary>
    /// Cast from systemData in DoInit. DoStart reads initIndex from it, so the system must be given
    /// a RoleAndEquipData.
    /// </summary>
    RoleAndEquipData roleAndEquipData;
    public override RSG.IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter,-Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter,-Config.NotchHeight);
        roleAndEquipData = systemData as RoleAndEquipData;
        app.touchSystem.Regist(btnClose, onCloseClick);
        roleToggle.onValueChanged.AddListener(OnRoleToggleChange);
        equipToggle.onValueChanged.AddListener(OnEquipToggleChange);
        system.AddMediator(roleMediator);
        system.AddMediator(equipMediator);
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        // The guide advances to 7 only when the window opens on the role tab and the index is 6 or
        // lower.
        if (app.appData.guideData.guideIndex <= 6 && roleAndEquipData.initIndex == 0)
        {
            app.appData.guideData.guideIndex = 7;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        // Both panels are hidden first; turning a toggle on then shows its panel through the
        // change handler when the value changes.
        roleMediator.gameObject.SetActive(false);
        equipMediator.gameObject.SetActive(false);
        if (roleAndEquipData.initIndex == 0)
        {
            app.cpsSystem.EventRequest("14001", "1");
            roleToggle.isOn = true;
        }
        else
        {
            app.cpsSystem.EventRequest("14003", "1");
            equipToggle.isOn = true;
        }
            return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (app.appData.guideData.guideIndex < 10)
        {
            app.appData.guideData.guideIndex = 10;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        // Closing always returns the browsed role to the one in use.
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnRoleToggleChange(bool arg0)
    {
        roleMediator.gameObject.SetActive(arg0);
        if (arg0)
        {
            app.cpsSystem.EventRequest("15003", "1");
            RoleInfo  roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
            app.appData.userInfo.selectRoleId = roleInfo.roleId;
            app.appData.userInfo.commit();
        }
    }

    private void OnEquipToggleChange(bool arg0)
    {
        equipMediator.gameObject.SetActive(arg0);
        if (arg0)
        {
            app.cpsSystem.EventRequest("15001", "1");
            RoleInfo roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
            // Opening either tab resets the browsed role to the one in use.
            app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
            app.appData.userInfo.commit();
        }
        // This check sits outside the arg0 branch, so during guide step 8 any value change closes
        // step 8 and sets the index to 9.
        if (app.appData.guideData.isInStep(8))
        {
            app.appData.guideData.closeIndex = 8;
            app.appData.guideData.guideIndex = 9;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("22", "1");
        }
        
    }

    private void onCloseClick()
    {
        app.cpsSystem.EventRequest("15002", "1");
        stage.RemoveBean(system);
    }

    public void OnDrag(PointerEventData eventData)
    {
        UIRoleData uiRoleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        // A drag of delta.x pixels turns the model by -delta.x degrees around Y; for example, a
        // 30-pixel drag to the right subtracts 30.
        uiRoleData.localEulerAngles += new Vector3(0, -eventData.delta.x, 0);
        uiRoleData.commit();
    }
}
