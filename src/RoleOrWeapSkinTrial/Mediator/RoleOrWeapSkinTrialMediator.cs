/*
 * Shows a trial offer for either a hero or a weapon skin, taken from RoleOrWeapSkinTrialData, with
 * its icon, quality, fragment progress and attribute list. After a rewarded video finishes, the
 * use button adds one fragment and records the trial hero or skin and the locked skills in a
 * BattleLoadingData. It then starts the battle. Closing instead reopens battle preparation with
 * the stored battle settings. DoInit must run first, since it reads the data, selects the hero
 * record and fills the view, and both button handlers rely on that state.
 */
using Newtonsoft.Json;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoleOrWeapSkinTrialMediator : BaseMediator
{

    #region UI绑定

    [SerializeField]
    private Text title;
    [SerializeField]
    private Button BtnClose;
    [SerializeField]
    private Button BtnUse;

    [SerializeField]
    private Image IconBg;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Image qualityImg;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text descTxt;

    [SerializeField]
    private GameObject progress;
    [SerializeField]
    private Text progressTxt;
    [SerializeField]
    private Slider progressSlider;

    [SerializeField]
    private Transform attributeContent;
    [SerializeField]
    private GameObject preAttrItem;
    #endregion

    /// <summary>
    /// Starts as the player's current hero. For a hero trial, updateRoleInfo replaces it with the
    /// trial hero, whose skills addAllSkill then uses.
    /// </summary>
    private RoleInfo _roleInfo;
    private RoleOrWeapSkinTrialData trialData;
    /// <summary>
    /// Filled across DoInit and the use click, then handed to BattleFlowUtils.Battle.
    /// </summary>
    private BattleLoadingData battleLoadingData = new BattleLoadingData();

    private int _trialType = 1; //1  武器   2  角色

    public override RSG.IPromise DoInit()
    {
        this.trialData = systemData as RoleOrWeapSkinTrialData;
        app.touchSystem.Regist(BtnClose, OnBtnCloseClick);
        app.touchSystem.Regist(BtnUse, OnBtnUseClick);

        // Looked up by userInfo.roldId; a hero trial replaces this record in updateRoleInfo.
        _roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        // A value of 2 picks the hero views; any other value is treated as a weapon skin.
        _trialType = trialData.trialconfig.ItemType;
                                                                  //把战斗数据存储起来 为了进入战斗
        battleLoadingData.battleType = trialData.battleType;
        battleLoadingData.battleModelType = trialData.battleModelType;

        initView();
        return base.DoInit();

    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void initView()
    {
        TrialConfig trialConfig = trialData.trialconfig;
        if (_trialType == 2)
        {
            updateRoleInfo(trialConfig);
        }
        else
        {
            updateWeaponInfo(trialConfig);
        }
    }

    /// <summary>
    /// 初始化角色信息
    /// </summary>
    /// <param name="trialConfig"></param>
    private void updateRoleInfo(TrialConfig trialConfig)
    {
        title.text = "英雄试用";
        // The trial hero must exist in app.appData.roles, since its config is read straight away.
        _roleInfo = app.appData.roles.Find(r => r.roleId == trialConfig.Id);
        Icon.sprite = app.assetSystem.LoadRoleIconAsset(_roleInfo.config.Icon);
        Name.text = _roleInfo.config.Name;
        descTxt.text = _roleInfo.config.Desc;
        qualityImg.overrideSprite = app.assetSystem.LoadItemQualityAsset(_roleInfo.config.Quality);
        IconBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset( _roleInfo.config.Quality);

        // Progress appears only for heroes whose unlock conditions include the trial status. The
        // "(+1)" previews the fragment a trial grants; for example, 3 of 10 shows "3/10 (+1)".
        if (_roleInfo.config.UnlockCondition.Contains((int)RoleStatusType.Tiral))
        {
            progressSlider.maxValue = _roleInfo.config.ConditionValue;
            progressSlider.value = _roleInfo.fragment;
            progressTxt.text = $"{ _roleInfo.fragment }/{ _roleInfo.config.ConditionValue } (+1)";
            progress.SetActive(true);
        }
        else
        {
            progress.SetActive(false);
        }

        SetAttribute();
    }

    /// <summary>
    /// 初始化武器信息
    /// </summary>
    /// <param name="trialConfig"></param>
    private void updateWeaponInfo(TrialConfig trialConfig)
    {
        title.text = "武器皮肤试用";
        // The trial id is a skin config id. Fragments are counted from the inventory item with the
        // skin's PartId, or 0 if none is held.
        var skinConfig = app.configData.skinConfigs[trialConfig.Id];
        Icon.sprite = app.assetSystem.LoadItemIconAsset(skinConfig.Icon);
        int count = 0;
        ItemInfo itemInfo = app.appData.itemData.GetItemByConfigId(skinConfig.PartId);
        if (itemInfo != null)
        {
            count = itemInfo.count;
        }
        Name.text = skinConfig.Name;
        descTxt.text = skinConfig.Desc;
        qualityImg.overrideSprite = app.assetSystem.LoadItemQualityAsset(skinConfig.Quality);
        IconBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(skinConfig.Quality);
        // Weapon progress is always shown, measured against the skin's Fragment target.
        progressSlider.maxValue = skinConfig.Fragment;
        progressSlider.value = count;
        progressTxt.text = $"{ count }/{ skinConfig.Fragment } (+1)";
        progress.SetActive(true);
        SetAttribute();

    }

    /// <summary>
    /// 设置属性
    /// </summary>
    private void SetAttribute()
    {
        if (_trialType == 2)
        {
            setRoleAttribute();
        }
        else
        {
            setWeaponAttribute();
        }
    }

    /// <summary>
    /// 设置角色属性
    /// </summary>
    private void setRoleAttribute()
    {
        // Only attributes marked show, with a nonzero value and an icon other than 5 or 7, get a
        // row.
        AttributeComponent attributeComponent = _roleInfo.GetComponent<AttributeComponent>();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            var tempAttribute = attributeComponent.attributes[i];
            if (tempAttribute.show && tempAttribute.value != 0 && tempAttribute.icon != 5 && tempAttribute.icon != 7)
            {
                var go = Instantiate(preAttrItem, attributeContent.transform);
                go.GetComponent<TrialAttrItemMediator>().SetAttribute(tempAttribute.type, tempAttribute.name, tempAttribute.value);
            }
        }
    }
    
    /// <summary>
    /// 设置武器属性
    /// </summary>
    private void setWeaponAttribute()
    {
        // Attributes come from a throwaway entity built from the skin's skills, not from any owned
        // weapon.
        WeaponSkinInfo weaponSkinInfo = app.appData.weaponSkinData.GetSkinById(app, trialData.trialconfig.Id);
        AttributeComponent attributeComponent = createWeaponAttribute(weaponSkinInfo);
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            var tempAttribute = attributeComponent.attributes[i];
            if (tempAttribute.show && tempAttribute.value != 0 && tempAttribute.icon != 5 && tempAttribute.icon != 7)
            {
                var go = Instantiate(preAttrItem, attributeContent.transform);
                go.GetComponent<TrialAttrItemMediator>().SetAttribute(tempAttribute.type, tempAttribute.name, tempAttribute.value);
            }
        }
    }

    /// <summary>
    /// Builds a temporary entity holding skill and attribute components and adds each skin skill at
    /// the level with the same index in SkillLevels. AttributeUtils then derives the attributes
    /// from those skills. SkillLevels must be at least as long as Skills, and every skill id must
    /// be in skillConfigs.
    /// </summary>
    private AttributeComponent createWeaponAttribute(WeaponSkinInfo skinInfo)
    {
        BaseEntity tempWeapon = new BaseEntity();
        SkillComponent skillComponent = new SkillComponent();
        tempWeapon.AddComponent<SkillComponent>(skillComponent);
        AttributeComponent attributeComponent = new AttributeComponent();
        tempWeapon.AddComponent(attributeComponent);
        for (int i = 0; i < skinInfo.config.Skills.Count; i++)
        {
            SkillInfo temp = SkillUtils.InitSkill(app, skinInfo.config.Skills[i],
            skinInfo.config.SkillLevels[i], app.configData.skillConfigs[skinInfo.config.Skills[i]]);
            skillComponent.AddSkill(temp);
        }
        AttributeUtils.RefreshSingleAttribute(tempWeapon);
        return attributeComponent;

    }

    public void OnBtnUseClick()
    {
        // Nothing happens unless the rewarded video reports that it finished.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                // trialData.type comes from the same config ItemType as _trialType, so this branch
                // agrees with the view that was shown.
                if (trialData.type == 2)
                {
                    //设置该hero进入战斗
                    battleLoadingData.trialHeroID = _roleInfo.roleId;
                    // For a hero trial, the fragment lands on the trial hero.
                    addRoleFragment();
                    
                }
                else
                {
                    battleLoadingData.trialEquipSkin = trialData.trialconfig.Id;
                    // Sends an extra request with code 70002, for weapon-skin trials only.
                    app.cpsSystem.ExtraRequest("70002", "1");
                    //比起英雄多一步存数据
                    addWeaponSkinFragment();
                }
                //添加技能技能锁
                addAllSkill();
                // The battle starts last, after the trial fields and locked skills are set in
                // battleLoadingData.
                BattleFlowUtils.Battle(app, battleLoadingData);
            }
        });
    }

    /// <summary>
    /// 增加碎片 满足条件则解锁
    /// </summary>
    private void addRoleFragment()
    {
        // The fragment is added and role data saved only when the hero can be unlocked by trial;
        // otherwise nothing changes.
        if (_roleInfo.config.UnlockCondition.Contains((int)RoleStatusType.Tiral))
        {
            _roleInfo.fragment += 1;
            _roleInfo.commit();
            new SaveRoleInfoCmd(app).Send();
        }
    }

    /// <summary>
    /// 增加武器碎片
    /// </summary>
    private void addWeaponSkinFragment()
    {
        // The fragment item id is the skin's PartId.
        SkinConfig skinConfig = app.configData.skinConfigs[trialData.trialconfig.Id];
        ItemInfo itemInfo = app.appData.itemData.GetItemByConfigId(skinConfig.PartId);
        //没有碎片则创建碎片 有则增加
        if (itemInfo == null)
        {
            // A new fragment stack starts at 1.
            itemInfo = ItemUtils.CreateItem(app, skinConfig.PartId, 1);
            app.appData.itemData.AddItem(itemInfo);
        }
        else
        {
            itemInfo.count += 1;
            itemInfo.commit();
        }
        // The change notice, commit and save run in both cases.
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send();
    }

    /// <summary>
    /// 给战斗加上所有技能
    /// </summary>
    private void addAllSkill()
    {
        //lock1输，lock2 到 lock4   加上玩家当前的三个技能
        SkillComponent skillComponent = _roleInfo.GetComponent<SkillComponent>();
        // Appends the skills at indices 2, 3 and 4 of _roleInfo, in that order; for a hero trial
        // these are the trial hero's skills.
        battleLoadingData.LockSkillList.Add(skillComponent.getSkillByIndex(2).id);
        battleLoadingData.LockSkillList.Add(skillComponent.getSkillByIndex(3).id);
        battleLoadingData.LockSkillList.Add(skillComponent.getSkillByIndex(4).id);

    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Unity defers Destroy to the end of the frame.
        Destroy(this.gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// UI上的关闭按钮
    /// </summary>
    public void OnBtnCloseClick()
    {
        // Reopens battle preparation with the same battle and model type before removing this
        // system.
        BattleFlowUtils.ShowBattlePrepare(app, trialData.battleType, trialData.battleModelType);
        this.stage.RemoveBean(this.system);
    }

}
