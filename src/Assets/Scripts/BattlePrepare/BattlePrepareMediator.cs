/*
 * Runs the pre-battle skill choice: it shows three skills of the current role, and lets the player
 * take one for free or all three by a free use, a consumed item, or a rewarded ad. Each choice
 * adds skill ids to a BattleLoadingData and starts the battle through BattleFlowUtils. The shared
 * isClick flag blocks repeated taps until a handler or a timer clears it. Opening and closing also
 * record guide step 11 in the guide data.
 */
using System.Collections.Generic;
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattlePrepareMediator : BaseMediator
{
    [SerializeField]
    private List<Button> skillBtns;

    [SerializeField]
    private List<Image> Icons;

    [SerializeField]
    private List<Text> skillNames;

    [SerializeField]
    private Button freeAllBtn;

    [SerializeField]
    private Button itemAllBtn;

    [SerializeField]
    private Button adAllBtn;

    [SerializeField]
    private Text freeAllText;

    [SerializeField]
    private Text surplus;

    /// <summary>
    /// Config id of the item that pays for taking all skills; setBtn checks its count and
    /// onClickItemAll spends one.
    /// </summary>
    private const int freeItemId = 20002;

    private List<SkillInfo> skillInfos = new List<SkillInfo>();

    private BattleLoadingData battleLoadingData = new BattleLoadingData();

    /// <summary>
    /// Set by every click handler on entry; while true, further clicks return at once, so one tap
    /// cannot start two battles.
    /// </summary>
    private bool isClick = false;
    public override IPromise DoInit()
    {
        battleLoadingData.battleType = (systemData as BattlePrepareData).battleType;
        battleLoadingData.battleModelType = (systemData as BattlePrepareData).battleModelType;
        // Picks the role whose roleId matches the user's current role id.
        var roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        var skillComponent = roleInfo.GetComponent<SkillComponent>();
        // Skills at component indexes 2, 3 and 4 fill skillInfos slots 0 to 2, which line up with
        // skillBtns, Icons and skillNames by position.
        skillInfos.Add(skillComponent.getSkillByIndex(2));
        skillInfos.Add(skillComponent.getSkillByIndex(3));
        skillInfos.Add(skillComponent.getSkillByIndex(4));

        //第一次打开该界面，且交易引导步骤为11时，设置为已打开
        if (app.appData.guideData.guideIndex < 11)
        {
            // Raised to 11 only when lower, so a player already past step 11 keeps their progress;
            // the new value is saved and then committed.
            app.appData.guideData.guideIndex = 11;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }

        updateSkills();
        addBtnClick();
        setBtn();
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        //关闭该面板，且交易引导步骤为11时，设置为已关闭
        if (app.appData.guideData.isInStep(11))
        {
            // Records step 11 as closed only when the guide is currently on that step.
            app.appData.guideData.closeIndex = 11;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }

        Destroy(gameObject);
        return base.DoStop();
    }
    /// <summary>
    /// Shows one of three "take all" buttons by priority: remaining free uses first, then owning at
    /// least one item 20002, else the ad button. For example, with zero free uses and two items,
    /// the item button shows with the count 2.
    /// </summary>
    private void setBtn()
    {
        var itemInfo = app.appData.itemData.GetItemByConfigId(freeItemId);
        if (app.appData.userInfo.freeAllSkillTimes > 0)
        {
            freeAllText.text = "我全都要";
            freeAllBtn.gameObject.SetActive(true);
        }
        else if (itemInfo != null && itemInfo.count > 0)
        {
            surplus.text = "剩余:" + itemInfo.count;
            itemAllBtn.gameObject.SetActive(true);
        }
        else
        {
            adAllBtn.gameObject.SetActive(true);
        }
    }

    //更新技能信息
    void updateSkills()
    {
        Icons[0].overrideSprite = app.assetSystem.LoadSkillIconAsset(skillInfos[0].skillConfig.Icon);
        skillNames[0].text = skillInfos[0].skillConfig.Name;
        Icons[1].overrideSprite = app.assetSystem.LoadSkillIconAsset(skillInfos[1].skillConfig.Icon);
        skillNames[1].text = skillInfos[1].skillConfig.Name;
        Icons[2].overrideSprite = app.assetSystem.LoadSkillIconAsset(skillInfos[2].skillConfig.Icon);
        skillNames[2].text = skillInfos[2].skillConfig.Name;
    }

    //添加按钮点击事件
    void addBtnClick()
    {
        app.touchSystem.Regist(skillBtns[0], onClickSkill0);
        app.touchSystem.Regist(skillBtns[1], onClickSkill1);
        app.touchSystem.Regist(skillBtns[2], onClickSkill2);
        app.touchSystem.Regist(freeAllBtn, onClickFreeAll);
        app.touchSystem.Regist(itemAllBtn, onClickItemAll);
        app.touchSystem.Regist(adAllBtn, onClickAdAll);
    }

    //点击技能0
    void onClickSkill0()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        // Locks in only this one skill before starting the battle.
        battleLoadingData.LockSkillList.Add(skillInfos[0].id);
        app.cpsSystem.EventRequest("100005", "1");
        battle();
    }

    //点击技能1
    void onClickSkill1()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        battleLoadingData.LockSkillList.Add(skillInfos[1].id);
        app.cpsSystem.EventRequest("100005", "1");
        battle();
    }

    //点击技能2
    void onClickSkill2()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        battleLoadingData.LockSkillList.Add(skillInfos[2].id);
        app.cpsSystem.EventRequest("100005", "1");
        battle();
    }

    //点击全都要，免费使用一次
    void onClickFreeAll()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        // Spends one free use and saves it before the battle starts.
        app.appData.userInfo.freeAllSkillTimes--;
        new SaveUserInfoCmd(app).Send();
        app.appData.userInfo.commit();
        addAllSkill();
        battle();
    }

    void onClickItemAll()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        // Spends one item 20002; setBtn only shows this button when that item exists with a count
        // above zero.
        app.appData.itemData.GetItemByConfigId(freeItemId).count--;
        new SaveItemInfoCmd(app).Send();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        app.cpsSystem.EventRequest("100004", "1");
        addAllSkill();
        battle();
    }

    void onClickAdAll()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        app.cpsSystem.ExtraRequest("100026", "1");
        // The ad is skipped when the player has never used this button before, or when the roll is
        // at or below config entry 54; with entry 54 at 30, a roll of 25 skips the ad.
        if (app.localStorageSystem.GetInt("firstAdAllSkill") == 0 || Utils.CountRoundRandom(0, 100) <= app.configData.gameConfig[54].Value)
        {
            app.tipsSystem.Show("运气爆棚！免除本次广告~");
            app.cpsSystem.ExtraRequest("100027", "1");
            addAllSkill();
            battle();
            // Cleared at once here because no ad callback will follow.
            isClick = false;
        }
        else
        {
            // Skills are added and the battle starts only if the ad played to the end; either way
            // the click lock is released in the callback.
            app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
            {
                if (isOver)
                {
                    app.cpsSystem.ExtraRequest("100009", "1");
                    addAllSkill();
                    battle();

                }
                isClick = false;
            });
        }
        // Set after either branch, so the first-use ad skip applies to one press only.
        app.localStorageSystem.SetInt("firstAdAllSkill", 1);
        // Releases the click lock after one second even if the ad callback has not arrived.
        Invoke("clearClick", 1f);
    }

    void clearClick()
    {
        isClick = false;
    }

    /// <summary>
    /// Adds all three skill ids to the loading data; the free, item and ad paths all use this.
    /// </summary>
    void addAllSkill()
    {
        app.cpsSystem.EventRequest("100003", "1");
        battleLoadingData.LockSkillList.Add(skillInfos[0].id);
        battleLoadingData.LockSkillList.Add(skillInfos[1].id);
        battleLoadingData.LockSkillList.Add(skillInfos[2].id);
    }

    //战斗
    private void battle()
    {
        BattleFlowUtils.Battle(app, battleLoadingData);
    }
}
