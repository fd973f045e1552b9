/*
 * Shows the role screen: one list entry per role, split between a locked and an unlocked
 * container, plus the selected role's name, description, unlock state, three skills, career icon
 * and attribute list. OnSelectRoleChange redraws all of this from userInfo.selectRoleId. It runs
 * on start, on SELECT_ROLE_CHANGE, after the arrows change the selection, and after an unlock.
 * Unlocking spends fragments or an ad watch and saves the role, and the arrows step to a
 * neighbouring usable role. Guide events switch scrolling off and on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RoleInfoMediator : BaseMediator
{
    [SerializeField] private Text Txt_NickName;
    [SerializeField] private Text Txt_Desc;
    [SerializeField] private Text Txt_Lock_State;
    [SerializeField] private Text Txt_Lock_Desc;
    [SerializeField] private Text Txt_Fragment;
    [SerializeField] private Text Txt_Ad;
    [SerializeField] private Text Txt_Way;
    [SerializeField] private Slider FragmentSlider;
    [SerializeField] private Button BtnWay;
    [SerializeField] private Button BtnAd;
    [SerializeField] private Button BtnUnLock;
    [SerializeField] private Image Img_career;
    [SerializeField] private RoleSkillItemMediator[] Skills;

    [SerializeField] private Transform lockedShipContent;
    [SerializeField] private Transform unlockShipContent;
    [SerializeField] private Transform roleAttributeContent;
    [SerializeField] private GameObject roleItemView;
    [SerializeField] private GameObject attributePrefab;
    [SerializeField] private Button BtnLeft;
    [SerializeField] private Button BtnRight;
    [SerializeField] private Image LocktipsBg;

    [SerializeField] private ScrollRect scrollRect;

    /// <summary>
    /// Entries created in DoInit, one per role in appData.roles; OnUnLockClick searches this list
    /// for the entry to move.
    /// </summary>
    List<RoleInfoItemMediator> list = new List<RoleInfoItemMediator>();

    public override RSG.IPromise DoInit()
    {
        // Existing children are detached first, so the containers end up holding only the entries
        // built below.
        lockedShipContent.DetachChildren();
        unlockShipContent.DetachChildren();
        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        for (int i = 0; i < app.appData.roles.Count; i++)
        {
            RoleInfoItemMediator item = Instantiate(roleItemView).GetComponent<RoleInfoItemMediator>();

            system.AddMediator(item);
            item.role = app.appData.roles[i];
            list.Add(item);
            // Status 0 puts an entry in the locked container; any other status counts as unlocked.
            if (item.role.status == 0)
            {
                item.transform.SetParent(lockedShipContent);
            }
            else
            {
                item.transform.SetParent(unlockShipContent);
            }
        }
        for (int i = 0; i < Skills.Length; i++)
        {
            system.AddMediator(Skills[i]);
        }
        app.touchSystem.Regist(BtnUnLock, OnUnLockClick);
        app.touchSystem.Regist(BtnAd, OnAdClick);
        app.touchSystem.Regist(BtnWay, OnWayClick);
        app.touchSystem.Regist(BtnLeft, OnBtnLeftClick);
        app.touchSystem.Regist(BtnRight, OnBtnRightClick);
        app.appData.guideData.regist("show-guide", showGuide);
        app.appData.guideData.regist("close-guide", closeGuide);
        app.appData.guideData.regist("close-all", closeAllGuide);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        // Fills the panel once on start, before any selection change event arrives.
        OnSelectRoleChange(null);
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        // Every subscription made in DoInit is undone here before the template and the panel are
        // destroyed.
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        app.appData.guideData.unregist("show-guide", showGuide);
        app.appData.guideData.unregist("close-guide", closeGuide);
        app.appData.guideData.unregist("close-all", closeAllGuide);
        Destroy(roleItemView.gameObject);
        Destroy(gameObject);
        return base.DoStop();
    }
    void OnWayClick()
    {
        RoleInfo role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        // Only the first unlock condition picks the source screen: 1 opens LevelRewardSystem, 3
        // opens SignSystem, and any other value does nothing.
        switch (role.config.UnlockCondition[0])
        {
            case 1:
                stage.AddSystem(new LevelRewardSystem());
                break;
            case 3:
                stage.AddSystem(new SignSystem());
                break;
        }
    }
    void OnAdClick()
    {
        // The role is captured before the ad plays, so the unlock goes to the role selected at
        // click time even if the selection changes meanwhile.
        RoleInfo role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
    if (isOver)
    {
        // A finished ad sets status 2 without spending fragments, and the UI update waits for the
        // save to resolve.
        role.status = 2;
        role.commit();
        new SaveRoleInfoCmd(app).Send().Then(v =>
        {
            // Only the ad button and its text change here; unlike OnUnLockClick, the list entry is
            // not moved.
            BtnAd.gameObject.SetActive(false);
            Txt_Ad.text = "";
        });
    }
        });
    }
    void OnUnLockClick()
    {
        RoleInfo role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        // Spends exactly ConditionValue fragments, so 35 owned at a cost of 30 leaves 5. The
        // unlock button is only visible when fragment >= ConditionValue.
        role.fragment -= role.config.ConditionValue;
        role.status = 2;
        role.commit();
        new SaveRoleInfoCmd(app).Send().Then(v =>
        {
            // After the save resolves, the role's entry moves to the unlocked container and the
            // panel redraws.
            list.Find(item => item.role == role).transform.SetParent(unlockShipContent);
            OnSelectRoleChange(null);
        });
    }
    void OnBtnLeftClick()
    {
        // Nothing happens when the selection already has the smallest role config id.
        if(app.appData.userInfo.selectRoleId> app.configData.roleConfig.Keys.Min())
        {
            RoleInfo targetRole;
            // Scans from the end for the first role with status >= 2 and a smaller id. With roles
            // ordered by ascending id this is the nearest lower usable role: for ids 1, 2 and 3,
            // with 2 below status 2 and 3 selected, it picks 1. If no role qualifies, the
            // selection stays as it is.
            for (int i = app.appData.roles.Count - 1; i >= 0; i--)
            {
                targetRole = app.appData.roles[i];
                if(targetRole.status>=2)
                {
                    if (app.appData.userInfo.selectRoleId > targetRole.roleId)
                    {
                        // Commits the new selection, flags item data as changed, sends
                        // ChangeUseHeroCmd and redraws the panel directly.
                        app.appData.userInfo.selectRoleId = targetRole.roleId;
                        app.appData.userInfo.commit();
                        app.appData.itemData.ItemChange();
                        app.appData.itemData.commit();
                        new ChangeUseHeroCmd(app).Send(targetRole);
                        OnSelectRoleChange(null);
                        return;
                    }
                }
            }
            
        }
    }
    void OnBtnRightClick()
    {
        if (app.appData.userInfo.selectRoleId < app.configData.roleConfig.Keys.Max())
        {
            RoleInfo targetRole;
            // Mirror of the left arrow: scans from the start for the first role with status >= 2
            // and a larger id.
            for (int i = 0; i < app.appData.roles.Count; i++)
            {
                targetRole = app.appData.roles[i];
                if (targetRole.status >= 2)
                {
                    if (app.appData.userInfo.selectRoleId < targetRole.roleId)
                    {
                        app.appData.userInfo.selectRoleId = targetRole.roleId;
                        app.appData.userInfo.commit();
                        app.appData.itemData.ItemChange();
                        app.appData.itemData.commit();
                        new ChangeUseHeroCmd(app).Send(targetRole);
                        OnSelectRoleChange(null);
                        return;
                    }
                }

            }
        }
    }

    void OnSelectRoleChange(object[] obj)
    {
        // Reads the selection from userInfo and ignores obj, which is why local callers pass null.
        RoleInfo role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        Txt_NickName.text = role.config.Name;
        Txt_Desc.text = role.config.Desc;

        // Status 0 has two layouts: a fragment unlock when UnlockCondition contains Tiral,
        // otherwise a locked notice with the role's unlock description.
        if (role.status == 0)
        {
            BtnAd.gameObject.SetActive(false);
            Txt_Ad.text = "";
            if (role.config.UnlockCondition.Contains((int)RoleStatusType.Tiral))
            {
                Txt_Lock_State.text = "";
                Txt_Lock_Desc.text = "";
                LocktipsBg.gameObject.SetActive(false);
                // Below the cost the way button shows; at or above it the unlock button takes its
                // place.
                Txt_Way.text = role.fragment < role.config.ConditionValue ? "查看途径" : "";
                BtnWay.gameObject.SetActive(role.fragment < role.config.ConditionValue);
                BtnUnLock.gameObject.SetActive(role.fragment >= role.config.ConditionValue);
                FragmentSlider.gameObject.SetActive(true);
                // The fill is fragments over cost, so 12 of 30 gives 0.4 and the text 12/30.
                FragmentSlider.value = role.fragment * 1f / role.config.ConditionValue;
                Txt_Fragment.text = role.fragment + "/" + role.config.ConditionValue;
            }
            else
            {
                Txt_Lock_State.text = "未解锁";
                Txt_Lock_Desc.text = role.GetUnlockDesc();
                LocktipsBg.gameObject.SetActive(true);
                Txt_Fragment.text = "";
                Txt_Way.text = "查看途径";
                FragmentSlider.gameObject.SetActive(false);
                BtnUnLock.gameObject.SetActive(false);
                BtnWay.gameObject.SetActive(true);
            }
        }
        else
        {
            Txt_Lock_State.text = "";
            Txt_Lock_Desc.text = "";
            LocktipsBg.gameObject.SetActive(false);
            Txt_Fragment.text = "";
            Txt_Way.text = "";
            BtnWay.gameObject.SetActive(false);
            FragmentSlider.gameObject.SetActive(false);
            BtnUnLock.gameObject.SetActive(false);
            // Status 1 offers the ad button only when the config's Vedio value is above 0, and
            // Txt_Ad is left as it was in that case.
            if (role.status == 1)
                BtnAd.gameObject.SetActive(role.config.Vedio > 0);
            else
            {
                BtnAd.gameObject.SetActive(false);
                Txt_Ad.text = "";
            }
                
        }
        // Fills exactly three slots from the role's skills at indices 2, 3 and 4, so Skills needs
        // at least three entries.
        for (int i = 0; i < 3; i++)
        {
            Skills[i].skillInfo = role.GetComponent<SkillComponent>().getSkillByIndex(i+2);
        }
        // Destroy takes effect at the end of the frame, so the children keep their indices while
        // this loop walks them.
        for (int i = 0; i < roleAttributeContent.transform.childCount; i++)
        {
            Destroy(roleAttributeContent.transform.GetChild(i).gameObject);
        }
        // Attributes are computed on a fresh RoleInfo built from the selected id and its config,
        // not on the role stored in appData.
        role = new RoleInfo();
        role.roleId = app.appData.userInfo.selectRoleId;
        role.config = app.configData.roleConfig[role.roleId];
        Img_career.sprite = app.assetSystem.LoadRoleAndEquipSpriteAsset("role_career" + (int)role.config.Career);
        SkillUtils.InitRoleSkills(app, role);
        AttributeUtils.RefreshSingleAttribute(role);
        AttributeComponent ac = role.GetComponent<AttributeComponent>();
        for (int j = 0; j < ac.attributes.Count; j++)
        {
            BaseFloatAttribute attribute = ac.attributes[j];

            // Lists only attributes flagged to show with a non-zero value, leaving out those with
            // icon 5 or 7.
            if(attribute.show && attribute.value != 0 && attribute.icon!=5 && attribute.icon != 7)
            {
                Instantiate(attributePrefab, roleAttributeContent).GetComponent<AttributeItemMediator>().SetAttribute(attribute.type, attribute.name, attribute.value);
            }
        }
    }

    protected virtual void showGuide(object[] obj)
    {
        // The first event argument is the guide step: step 7 freezes the scroll view, and
        // closeGuide and closeAllGuide turn it back on.
        int step = (int)obj[0];
        if (step == 7)
        {

            scrollRect.enabled = false;
        }
    }

    protected virtual void closeGuide(object[] obj)
    {
        scrollRect.enabled = true;
    }

    protected virtual void closeAllGuide(object[] obj)
    {
        scrollRect.enabled = true;
    }
}
