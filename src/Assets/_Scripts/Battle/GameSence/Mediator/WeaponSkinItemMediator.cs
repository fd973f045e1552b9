/*
 * Draws one weapon skin card and handles its use, unlock and acquisition-way buttons. Assigning
 * data moves the state-change subscription to the new WeaponSkinInfo, or hides the card for null,
 * then redraws through OnStateChange. A skin with no config stands for the default weapon and is
 * drawn from the current role's first equip. The state field drives the card: 0 is not unlocked
 * and shows fragment progress, 1 is unlocked, and 2 is in use. Each button changes state, commits
 * and saves.
 */
using DG.Tweening;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class WeaponSkinItemMediator : BaseMediator
{
    [SerializeField]
    private Button BtnUse;
    [SerializeField]
    private Button BtnLock;
    [SerializeField]
    private Button BtnWay;
    [SerializeField]
    private Image Used;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private GameObject attributeContain;
    [SerializeField]
    private GameObject defaultAttribute;
    [SerializeField]
    private GameObject Lock;
    [SerializeField]
    private GameObject fragment;
    [SerializeField]
    private Slider fagmentPro;
    [SerializeField]
    private Image ProgressImg;
    [SerializeField]
    private Text fagmentProTxt;
    [SerializeField]
    private Image QualityBg;
    [SerializeField]
    private Image QualityName;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private GameObject LimitContain;
    [SerializeField]
    private Text CareerLimit;
    [SerializeField]
    private List<Text> attributes;
    /// <summary>
    /// Shared with WeaponSkinMediator; holds the panel's default weapon type and its default skin
    /// entry.
    /// </summary>
    private WeaponSkinSystemData skinSystemData;
    private WeaponSkinInfo skinInfo;

    public override IPromise DoInit()
    {
        skinSystemData = systemData as WeaponSkinSystemData;

        app.touchSystem.Regist(BtnUse, OnBtnUseClick);
        app.touchSystem.Regist(BtnLock, OnBtnLockClick);
        app.touchSystem.Regist(BtnWay, () =>
        {
            // Way 1 opens the ranking system, 2 spends a boss ticket to start a boss battle, and 3
            // only shows the configured WayDesc. Any other value does nothing.
            int skinWay = skinInfo.config.Way;
            switch (skinWay)
            {
                case 1:
                    stage.AddSystem(new RankSystem());
                    break;
                case 2:
                    ItemInfo item = app.appData.itemData.GetItemByType(ItemType.Boss_Ticket);
                    if (item != null && item.count > 0)
                    {
                        // The ticket is taken and saved before the battle flow starts.
                        item.count--;
                        item.commit();
                        new SaveItemInfoCmd(app).Send();
                        app.appData.mergeData.isInBattleSence = true;//进入战斗场景
                        app.cpsSystem.ExtraRequest("51001", "1");
                        BattleFlowUtils.TrialAndBattle(app, BattleType.Boss, BattleModelType.Primary);
                    }
                    else
                    {
                        // No ticket or a zero count only shows a tip; nothing is spent.
                        app.tipsSystem.Show("进行对战或大转盘获得挑战券");
                    }
                    break;
                case 3:
                    app.tipsSystem.Show(skinInfo.config.WayDesc);
                    break;
            }
        });
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (skinInfo != null)
        {
            skinInfo.unregist("state-change", OnStateChange);
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    public WeaponSkinInfo data
    {
        set
        {
            // Unsubscribes from the previous skin first, so a reused card does not redraw for a
            // skin it no longer shows.
            if (skinInfo != null)
            {
                skinInfo.unregist("state-change", OnStateChange);
            }
            skinInfo = value;
            // null hides the card; WeaponSkinMediator passes null to the slots beyond the current
            // list.
            if (skinInfo == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            skinInfo.regist("state-change", OnStateChange);
            OnStateChange(null);
        }
    }


    private void OnStateChange(object[] args)
    {
        //默认皮肤
        if (skinInfo.config == null)
        {
            // The default card takes its icon and quality from the role whose roleId matches
            // userInfo.roldId, using its first equip. It has no fragments, lock, way button or
            // skill lines.
            EquipInfo equip = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId).equipInfos[0];
            Icon.sprite = app.assetSystem.LoadItemIconAsset(equip.itemInfo.config.Icon);
            QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(equip.itemInfo.config.Quality);
            QualityName.sprite = app.assetSystem.LoadItemQualityAsset(equip.itemInfo.config.Quality);
            Name.text = "默认皮肤";
            // The button background shows the in-use image only in state 2.
            BtnUse.GetComponent<Image>().sprite = skinInfo.state == 2 ? app.assetSystem.LoadWeaponSKinAsset("item_unlockBg") : app.assetSystem.LoadWeaponSKinAsset("item_lockBg");
            BtnUse.interactable = true;
            LimitContain.SetActive(false);
            Used.gameObject.SetActive(skinInfo.state == 2);
            fragment.SetActive(false);
            Lock.gameObject.SetActive(false);
            BtnLock.gameObject.SetActive(false);
            BtnWay.gameObject.SetActive(false);
            fagmentProTxt.gameObject.SetActive(false);
            defaultAttribute.SetActive(true);
            for (int i = 0; i < attributes.Count; i++)
            {
                attributes[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // A skin of another type shows the career restriction and can never be used, whatever
            // its state.
            if (skinInfo.config.Type != skinSystemData.defaultWeaponType)
            {
                BtnUse.interactable = false;
                LimitContain.SetActive(true);
                CareerLimit.text = ("仅限" + skinInfo.GetCareerNameByType() + "使用");
            }
            else
            {
                LimitContain.SetActive(false);
                // A state above 0 means unlocked, so only unlocked skins can be equipped.
                BtnUse.interactable = (skinInfo.state > 0);
            }
            Icon.sprite = app.assetSystem.LoadItemIconAsset(skinInfo.config.Icon);
            QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(skinInfo.config.Quality);
            QualityName.sprite = app.assetSystem.LoadItemQualityAsset(skinInfo.config.Quality);
            Name.text = skinInfo.config.Name;
            BtnUse.GetComponent<Image>().sprite = skinInfo.state == 2 ? app.assetSystem.LoadWeaponSKinAsset("item_unlockBg") : app.assetSystem.LoadWeaponSKinAsset("item_lockBg");
            Used.gameObject.SetActive(skinInfo.state == 2);
            ItemInfo itemInfo = app.appData.itemData.GetItemByConfigId(skinInfo.config.PartId);
            int count = itemInfo == null ? 0 : itemInfo.count;
            // The count is capped at config.Fragment so the bar never passes full. For example, 12
            // owned with 10 needed shows 10/10 and a value of 1.
            count = count > skinInfo.config.Fragment ? skinInfo.config.Fragment : count;
            fagmentPro.value = count * 1.0f / skinInfo.config.Fragment;
            fagmentProTxt.text = count + "/" + skinInfo.config.Fragment;
            fagmentProTxt.gameObject.SetActive(skinInfo.state == 0);
            fragment.SetActive(skinInfo.state == 0);
            Lock.SetActive(skinInfo.state == 0);
            // The way button needs a locked skin that is short of fragments and has a way set. The
            // unlock button needs a locked skin with enough fragments. At most one of the two
            // shows.
            BtnWay.gameObject.SetActive(skinInfo.state == 0 && count < skinInfo.config.Fragment && skinInfo.config.Way != 0);
            BtnLock.gameObject.SetActive(skinInfo.state == 0 && count >= skinInfo.config.Fragment);
            if (count >= skinInfo.config.Fragment)
            {
                ProgressImg.sprite = app.assetSystem.LoadWeaponSKinAsset("probg2");
            }
            else
            {
                ProgressImg.sprite = app.assetSystem.LoadWeaponSKinAsset("probg1");
            }
            //属性
            List<SkillInfo> skillInfos = new List<SkillInfo>();
            // Skills and SkillLevels are parallel lists read by the same index. Each SkillInfo
            // gets its config before InitSkillEffects runs.
            for (int i = 0; i < skinInfo.config.Skills.Count; i++)
            {
                SkillInfo skillInfo = new SkillInfo(skinInfo.config.Skills[i], skinInfo.config.SkillLevels[i]);
                skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
                SkillUtils.InitSkillEffects(app, skillInfo);
                skillInfos.Add(skillInfo);
            }
            // With no skills, the default attribute line shows and RefreshAttribute hides every
            // text slot.
            if (skillInfos.Count == 0)
            {
                defaultAttribute.SetActive(true);
                RefreshAttribute(skillInfos);
                return;
            }
            defaultAttribute.SetActive(false);
            RefreshAttribute(skillInfos);
        }
    }

    //刷新属性
    private void RefreshAttribute(List<SkillInfo> skillInfos)
    {
        // Slot i shows skill i's effect text. Skills beyond attributes.Count are not shown, and
        // unused slots stay hidden.
        for (int i = 0; i < attributes.Count; i++)
        {
            attributes[i].gameObject.SetActive(false);
            if (skillInfos.Count > i)
            {
                attributes[i].gameObject.SetActive(true);
                attributes[i].text = skillInfos[i].GetEffectDesc();
            }
        }
    }

    private void OnBtnUseClick()
    {
        EquipInfo equip = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId).equipInfos[0];
        // Weapon type and resource come from the skin config, or, for the default card, from the
        // role's first equip.
        WeaponType weaponType = skinInfo.config != null ? skinInfo.config.Type : equip.itemInfo.config.WeaponType;
        string res = skinInfo.config != null ? skinInfo.config.Res : equip.itemInfo.config.Res;

        // Every in-use skin of this type drops back to 1, and so does the default entry, so only
        // this card ends up in state 2. weaponSkins must already hold a list for weaponType.
        app.appData.weaponSkinData.weaponSkins[weaponType].ForEach((WeaponSkinInfo info) =>
        {
            if (info.state == 2)
            {
                info.state = 1;
                info.commit();
            }
        });
        if (skinSystemData.defaultSkin != null)
        {
            skinSystemData.defaultSkin.state = 1;
            skinSystemData.defaultSkin.commit();
        }
        skinInfo.state = 2;
        skinInfo.commit();
        new SaveWeaponSkinDataCmd(app).Send();
        app.appData.userInfo.selectRoleId = app.appData.userInfo.selectRoleId;//刷新角色信息
        app.appData.userInfo.commit();
        // UIRoleSystem must be on the stage; its data receives the new weapon resource and is
        // committed.
        UIRoleData uiRoleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        uiRoleData.UpdateWeaponSkin(res);
        uiRoleData.commit();
    }

    private void OnBtnLockClick()
    {
        ItemInfo itemInfo = app.appData.itemData.GetItemByConfigId(skinInfo.config.PartId);
        int count = itemInfo == null ? 0 : itemInfo.count;
        // Spends exactly config.Fragment fragments; the unlock button only shows once the count
        // has reached that amount.
        itemInfo.count = itemInfo.count - skinInfo.config.Fragment;
        new SaveItemInfoCmd(app).Send();
        skinInfo.state = 1;
        skinInfo.commit();
        new SaveWeaponSkinDataCmd(app).Send();
        // The event id is 100029 plus the skin ID minus 30000, so ID 30001 sends "100030".
        app.cpsSystem.EventRequest($"{100029 + skinInfo.config.ID - 30000}", "1");//解锁武器皮肤
    }
}
