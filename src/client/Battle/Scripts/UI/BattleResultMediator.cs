using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

public class BattleResultMediator : BaseMediator
{
    /// <summary>
    /// Title background whose override sprite switches between the win and loss backgrounds in
    /// SetTitle.
    /// </summary>
    public Image titleBg;
    public Image ImgWin;
    /// <summary>
    /// Medal effect mediator; its static timings decide how long ShowStarChange waits for each dan
    /// or star change.
    /// </summary>
    public BattleMedalEffect DanView;
    public Text TextRanking;
    public Image IconRanking;
    /// <summary>
    /// Shows the experience gain worked out in CalcExp, including the MVP bonus.
    /// </summary>
    public Text TextNowAddExp;
    /// <summary>
    /// Fill ratio of current exp over the exp needed for the current level, set at init and after
    /// every addExps call.
    /// </summary>
    public Slider ExpSlider;
    [SerializeField]
    private GameObject ExpBgAnim;
    public Text TextNowLevel;
    /// <summary>
    /// Coin reward slot, filled by CalcRewardGold.
    /// </summary>
    public BattleResultRewardMediator RewardItem1;
    /// <summary>
    /// Diamond reward slot, filled by CalcRewardDiamond.
    /// </summary>
    public BattleResultRewardMediator RewardItem2;
    /// <summary>
    /// First dan reward slot; CalcDanReward registers and shows it only when the dan config lists
    /// at least one item.
    /// </summary>
    public BattleResultRewardMediator DanRewardItem1;
    /// <summary>
    /// Second dan reward slot, shown only when the dan config lists at least two items.
    /// </summary>
    public BattleResultRewardMediator DanRewardItem2;
    /// <summary>
    /// Kept hidden from init until OnGameOver, and never shown for boss battles.
    /// </summary>
    public GameObject BattleResultView;
    [SerializeField]
    private GameObject BtnNormalContent;

    public Button BtnDouble;
    public Button BtnContinue;
    [SerializeField]
    private Text doubleTxt;
    [SerializeField]
    private GameObject doubleStar;

    private BattleData battleData;
    [SerializeField]
    private GameObject MVPTip;
    [SerializeField]
    private Text MVPText;
    [SerializeField]
    private BattleResultBoxMediator resultBox;
    private FightUIData fightUIData;

    //是否获得排名
    bool rankState = false;
    /// <summary>
    /// Experience still to be granted; CalcExp sets it, expAction lowers it by one per frame, and
    /// DoStop grants whatever is left.
    /// </summary>
    int addExp = 0;
    /// <summary>
    /// Coin gain from CalcRewardGold, kept as BigInteger because the player's coin total is stored
    /// as a big-number string.
    /// </summary>
    BigInteger addGold = 0;
    /// <summary>
    /// Diamond gain from CalcRewardDiamond.
    /// </summary>
    int addDiamond = 0;

    public override IPromise DoInit()
    {
        // The stage and system data must be a BattleData and a FightUIData; later calls
        // dereference both without a null check.
        battleData = stageData as BattleData;
        fightUIData = systemData as FightUIData;
        battleData.regist("game-over", OnGameOver);
        BattleResultView.SetActive(false);
        app.touchSystem.Regist(BtnDouble, OnBtnDoubleClick);
        app.touchSystem.Regist(BtnContinue, OnBtnContinueClick);
        system.AddMediator(RewardItem1);
        system.AddMediator(RewardItem2);
        // The battle's role becomes the selected role for the life of this screen; DoStop puts
        // back the player's own role id.
        app.appData.userInfo.selectRoleId = battleData.playerInfo.roleConfig.ID;
        app.appData.userInfo.commit();
        BtnNormalContent.SetActive(false);
        BtnDouble.gameObject.SetActive(true);
        BtnContinue.gameObject.SetActive(true);
        fightUIData.regist("change-star", ChangeStar);
        fightUIData.regist("start-result-action", StartAction);
        system.AddMediator(resultBox);
        system.AddMediator(DanView);
        // The bar starts at the player's exp before the battle, e.g. 30 exp with 120 needed for
        // this level gives 0.25.
        PlayerExpConfig expConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        ExpSlider.value = app.appData.userInfo.exp * 1.0f / expConfig.Exp;
        return base.DoInit();
    }


    public override IPromise DoStart()
    {
        return base.DoStart();

    }

    public override IPromise DoStop()
    {
        // Grants any experience the per-frame animation did not get to, so leaving early never
        // loses the reward.
        addExps(addExp);
        battleData.unregist("game-over", OnGameOver);
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("12", "1");
        }
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();
        // The game object is destroyed before the event unregistrations below; those only touch
        // the data objects, not this object.
        Destroy(gameObject);
        fightUIData.unregist("change-star", ChangeStar);
        fightUIData.unregist("start-result-action", StartAction);
        return base.DoStop();
    }

    /// <summary>
    /// Sends one timing event for the 30-second bracket the battle length falls in, measured from
    /// the start time set when the battle began; e.g. 75 seconds is at least 60 and under 90, so
    /// "90003" is sent, and battles of 180 seconds or more send nothing.
    /// </summary>
    private void ReportBattleTotalTime()
    {
        TimeSpan totalTime = System.DateTime.Now - battleData.startTime;
        if (totalTime.TotalSeconds < 30)
        {
            app.cpsSystem.EventRequest("90001", "1");
        }
        else if (totalTime.TotalSeconds < 60)
        {
            app.cpsSystem.EventRequest("90002", "1");
        }
        else if (totalTime.TotalSeconds < 90)
        {
            app.cpsSystem.EventRequest("90003", "1");
        }
        else if (totalTime.TotalSeconds < 120)
        {
            app.cpsSystem.EventRequest("90004", "1");
        }
        else if (totalTime.TotalSeconds < 150)
        {
            app.cpsSystem.EventRequest("90005", "1");
        }
        else if (totalTime.TotalSeconds < 180)
        {
            app.cpsSystem.EventRequest("90006", "1");
        }
    }

    /// <summary>
    /// For a top-three finish, sends an event id formed from a per-career base plus the rank, e.g.
    /// an Archer in 2nd place sends 90012 + 2 = 90014; ranks below 3 send nothing.
    /// </summary>
    private void ReportCareerRank()
    {
        int eventId = 0;
        switch (battleData.playerInfo.roleConfig.Career)
        {
            case CareerType.Warrior:
                if (battleData.Ranking <= 3)
                {
                    eventId = 90006 + battleData.Ranking;
                }
                break;
            case CareerType.Archer:
                if (battleData.Ranking <= 3)
                {
                    eventId = 90012 + battleData.Ranking;
                }
                break;
            case CareerType.Wizard:
                if (battleData.Ranking <= 3)
                {
                    eventId = 90009 + battleData.Ranking;
                }
                break;
        }

        if (battleData.Ranking <= 3)
        {
            app.cpsSystem.EventRequest(eventId.ToString(), "1");
        }
    }

    /// <summary>
    /// Each used skill id is sent with its use count as the value, under an id offset by 20000,
    /// e.g. skill 15 used 4 times sends "20015" with "4".
    /// </summary>
    private void ReportSkillUseCount()
    {
        foreach (var item in battleData.skillUserCount)
        {
            app.cpsSystem.EventRequest((20000 + item.Key).ToString(), item.Value.ToString());
        }
    }

    /// <summary>
    /// Same pattern as the use counts, with hit counts offset by 30000.
    /// </summary>
    private void ReportSkillHitCount()
    {
        foreach (var item in battleData.skillHitCount)
        {
            app.cpsSystem.EventRequest((30000 + item.Key).ToString(), item.Value.ToString());
        }
    }

    /// <summary>
    /// Same pattern, with selection counts offset by 40000.
    /// </summary>
    private void ReportSkillSelectCount()
    {
        foreach (var item in battleData.skillSelectCount)
        {
            app.cpsSystem.EventRequest((40000 + item.Key).ToString(), item.Value.ToString());
        }
    }

    /// <summary>
    /// Entry point for the results screen. Boss battles return at once, so none of the rewards,
    /// analytics or result views below are applied to them.
    /// </summary>
    private void OnGameOver(object[] obj)
    {
        if (battleData.battleType == BattleType.Boss)
        {
            return;
        }
        BattleResultView.SetActive(true);
        ReportBattleTotalTime();
        ReportCareerRank();
        ReportSkillUseCount();
        ReportSkillHitCount();
        ReportSkillSelectCount();
        app.adSystem.ShowBanner();

        JumpGuide();

        bool isWin = battleData.IsWin();

        SetTitle(isWin);
        ChangeUserWinCount(isWin);
        UpdateRank();
        UpdateMVP();
        // Diamonds and gold are added and saved right away, before any animation, so they are
        // granted even if the player leaves early; experience is only shown here and granted later
        // through addExps.
        CalcRewardDiamond();
        CalcRewardGold();
        CalcExp();
        AddBoxExp();
        UpdateDoubleBtn(isWin);
        AddUIRole(isWin);
        UpdateRankData(isWin);
        PlaySound(isWin);
        BtnDouble.gameObject.SetActive(isWin);
        UpdateTask(isWin);
        SendBattleCps(isWin);
        // Must run after the other reward steps; for a first place it calls UpgradeStar, which
        // sets the star flags that StartAction reads.
        CalcDanReward();
        // When there are drops, the plunder presentation runs first, and StartAction is reached
        // through the "start-result-action" event instead of being called here.
        if (battleData.playerInfo.drops.Count > 0)
        {
            //表现掉落
            stage.AddSystem(new BattleResultPlunderSystem());
        }
        else
        {
            StartAction(null);
        }
    }

    /// <summary>
    /// Builds the result timeline by passing a running time offset through each step, and each step
    /// schedules its own delayed action at that offset. Example with no dan or star change: dan
    /// panel 0, raised to 1, star step at 1, exp bar at 1, box exp at 1.5, buttons at 2.5 seconds.
    /// </summary>
    private void StartAction(object[] obj)
    {
        var totalTime = 0f;

        totalTime = ShowDanChangePanel(totalTime);
        // Even when no dan panel is shown, the star and exp steps wait at least one second.
        totalTime = Mathf.Max(totalTime, 1f);

        totalTime = ShowStarChange(totalTime);

        totalTime = ShowExpChange(totalTime);

        totalTime = ShowBoxExpChange(totalTime);

        totalTime = ShowBtnAction(totalTime);
    }

    private float ShowDanChangePanel(float totalTime)
    {
        // A dan promotion shows the promotion panel first and holds the rest of the timeline for
        // 4.5 seconds.
        if (isAddDan)
        {
            fightUIData.ShowUpDanPanel();
            fightUIData.commit();
            totalTime += 4.5f;
        }
        return totalTime;
    }

    private float ShowStarChange(float totalTime)
    {
        // Applies all pending dan and star changes to the fight UI data in one commit at the given
        // time; the offset then grows by the medal effect time of each change that applies.
        var delay = new DelayAction(totalTime, () =>
        {
            if (isAddDan)
            {
                fightUIData.addDan();
            }
            if (isAddStar)
            {
                fightUIData.addStar();
            }
            if (isRemoveDan)
            {
                fightUIData.removeDan();
            }
            if (isRemoveStar)
            {
                fightUIData.removeStar();
            }
            fightUIData.commit();
        });
        app.updateSystem.regist(delay);
        if (isAddDan)
        {
            totalTime += BattleMedalEffect.GetAddDanTime();
        }
        if (isAddStar)
        {
            totalTime += BattleMedalEffect.GetAddStarTime();
        }
        if (isRemoveDan)
        {
            totalTime += BattleMedalEffect.GetRemoveDanTime();
        }
        if (isRemoveStar)
        {
            totalTime += BattleMedalEffect.GetRemoveStarTime();
        }
        return totalTime;
    }

    private float ShowExpChange(float totalTime)
    {
        // The exp bar animation runs as a coroutine that grants one point per frame, so its real
        // length depends on the size of the gain; only 0.5 seconds is reserved for it before the
        // next step.
        var delay = new DelayAction(totalTime, () =>
        {
            StartCoroutine(expAction());
        });
        app.updateSystem.regist(delay);
        return totalTime + 0.5f;
    }

    private float ShowBoxExpChange(float totalTime)
    {
        var delay = new DelayAction(totalTime, () =>
        {
            fightUIData.changeBoxExp();
            fightUIData.commit();
        });
        app.updateSystem.regist(delay);
        return totalTime + 1f;
    }

    private float ShowBtnAction(float totalTime)
    {
        // Clearing the flags here stops a later star replay, from the double button or
        // "change-star", from repeating changes that were already shown.
        var delay = new DelayAction(totalTime, () =>
        {
            BtnNormalContent.SetActive(true);
            isAddDan = false;
            isAddStar = false;
            isRemoveDan = false;
            isRemoveStar = false;
        });
        app.updateSystem.regist(delay);
        return totalTime;
    }

    private void SendBattleCps(bool isWin)
    {
        if (isWin)
        {
            // The career checked here is the AI career from GM config, not the player's role.
            switch (GMConfig.AI_Career)
            {
                case CareerType.Warrior:
                    app.cpsSystem.EventRequest("900004", "1");
                    break;
                case CareerType.Archer:
                    app.cpsSystem.EventRequest("900005", "1");
                    break;
                case CareerType.Wizard:
                    app.cpsSystem.EventRequest("900006", "1");
                    break;
            }
            // Finds the player's own role by roldId to build the ids for the middle and high
            // battle modes, e.g. 900009 plus the career's enum value.
            var role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
            switch (battleData.battleModelType)
            {
                case BattleModelType.Middle:
                    app.cpsSystem.ExtraRequest((900009 + (int)role.config.Career).ToString(), "1");
                    break;
                case BattleModelType.Hight:
                    app.cpsSystem.ExtraRequest((900015 + (int)role.config.Career).ToString(), "1");
                    break;
            }
            app.cpsSystem.EventRequest("50003", "1");

            // On a first battle a win also sends "101".
            if (battleData.isFirstBattle == 1)
            {
                app.cpsSystem.EventRequest("101", "1");
            }
        }
        else
        {
            app.cpsSystem.EventRequest("50002", "1");
        }
    }

    private void UpdateTask(bool isWin)
    {
        if (isWin)
        {
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Battle_Win, 0, 1);
        }
    }

    private void PlaySound(bool isWin)
    {
        string key = isWin ? "win" : "fail";
        app.audioSystem.PlayMusic(key);
    }

    private void UpdateDoubleBtn(bool isWin)
    {
        // A win offers a doubled star gain, a loss offers keeping the star; the extra star graphic
        // is shown only on a loss.
        doubleTxt.text = isWin ? "双倍升星" : "不掉星";
        doubleStar.SetActive(!isWin);
    }

    private void AddUIRole(bool isWin)
    {
        stage.AddSystem(new UIRoleSystem());
        // Looks up the data of the UI role system added on the line above and sets the pose; a win
        // adds the ribbon effect, a loss turns the model to -135 degrees.
        var data = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        data.motion = isWin ? MotionState.Battle_Win : MotionState.Battle_Lose;
        if (isWin)
        {
            data.CreateCaiDai();
        }
        else
        {
            data.localEulerAngles = new Vector3(0, -135, 0);
        }
        // The weapon skin is applied only when the hero model has one, using its skin config
        // resource.
        var weapon = battleData.playerInfo.GetComponent<HeroModelComponent>().weaponSkinInfo;
        if (weapon != null)
        {
            data.UpdateWeaponSkin(app.configData.skinConfigs[weapon.ID].Res);
        }
        data.commit();
    }

    private void UpdateRankData(bool isWin)
    {
        // Adds this battle's kills to today's total for the player's career, and counts a win for
        // that career when the battle was won, then saves the rank data.
        app.appData.rankData.TodayKill[battleData.playerInfo.roleConfig.Career] += battleData.playerInfo.GetComponent<CurrentAttributeComponent>().killCount;
        if (isWin)
        {
            app.appData.rankData.TodayWin[battleData.playerInfo.roleConfig.Career]++;
        }
        new SaveRankDataCmd(app).Send();
    }

    private void AddBoxExp()
    {
        // Every finished non-boss battle adds the fixed box exp amount from game config entry 56,
        // win or lose.
        app.appData.battleResultBoxData.addExp(app.configData.gameConfig[56].Value);
        new SaveBattleResultBoxDataCmd(app).Send();
    }

    private void ChangeUserWinCount(bool isWin)
    {
        // Only the first two wins are counted and reported, as "win_1" and "win_2"; later wins
        // leave winTimes at 2.
        if (isWin && app.appData.userInfo.winTimes < 2)    //战斗胜利计数
        {
            app.appData.userInfo.winTimes++;
            new SaveUserInfoCmd(app).Send();
            app.platformSystem.reportEvent("win_" + app.appData.userInfo.winTimes);
        }
    }

    private void JumpGuide()
    {
        // When the guide has not reached step 3 by the end of a battle, all guide steps are closed
        // and the guide moves to step 3.
        if (app.appData.guideData.closeIndex < 3)
        {
            app.appData.guideData.closeAll();
            app.appData.guideData.jumpToStep(3);
            app.appData.guideData.commit();
        }
    }

    private void SetTitle(bool isWin)
    {
        titleBg.overrideSprite = app.assetSystem.LoadBattleSpriteAsset(isWin ? "di_shengli" : "di_shibbai");
        ImgWin.sprite = app.assetSystem.LoadBattleSpriteAsset(isWin ? "battle_victory" : "battle_failure");
    }

    private void UpdateRank()
    {
        // Ranks 1 to 3 use their own icon ("no1" to "no3") and hide the number; other ranks use a
        // generic icon with the rank printed as text.
        if (battleData.Ranking <= 3)
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("no" + battleData.Ranking);
            TextRanking.gameObject.SetActive(false);
        }
        else
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("nor");
            TextRanking.gameObject.SetActive(true);
            TextRanking.text = battleData.Ranking.ToString();
        }
    }
    private void UpdateMVP()
    {
        var active = battleData.entityComponent.IsMVP(battleData.playerInfo);
        MVPTip.SetActive(active);
        // The bonus percentage comes from game config entry 52, the same value MVPAddition uses.
        MVPText.text = string.Format("+{0}%", app.configData.gameConfig[52].Value);
        MVPText.gameObject.SetActive(active);
    }

    /// <summary>
    /// 根据排名计算经验奖励
    /// </summary>
    private void CalcExp()
    {
        // Ranks 1 to 3 read fixed amounts from game config entries 32, 31 and 30. Lower ranks get
        // two exp for each place above last, e.g. 9 enemies and rank 5 give (9 + 1 - 5) * 2 = 10.
        int rank = battleData.Ranking;
        switch (rank)
        {
            case 1:
                addExp = app.configData.gameConfig[32].Value;
                break;
            case 2:
                addExp = app.configData.gameConfig[31].Value;
                break;
            case 3:
                addExp = app.configData.gameConfig[30].Value;
                break;
            default:
                addExp = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }
        addExp = MVPAddition(addExp);
        TextNowAddExp.text = "+" + addExp;
        TextNowLevel.text = app.appData.userInfo.level + "";
    }

    /// <summary>
    /// Adds the MVP percentage using integer division, e.g. 10 exp with a 25 percent bonus gives 10
    /// + 250 / 100 = 12; non-MVPs keep the base amount.
    /// </summary>
    private int MVPAddition(int addExp)
    {
        if (battleData.entityComponent.IsMVP(battleData.playerInfo))
        {
            var data = app.configData.gameConfig[52];
            return addExp + addExp * data.Value / 100;
        }
        return addExp;
    }

    /// <summary>
    /// Grants the remaining exp one point per frame until none is left; DoStop grants any remainder
    /// when the screen closes first.
    /// </summary>
    IEnumerator expAction()
    {
        ExpBgAnim.SetActive(true);
        while (addExp > 0)
        {
            addExps(1);
            yield return null;
        }
    }

    /// <summary>
    /// Takes the amount out of the pending exp, then levels up while the player's exp plus the gain
    /// exceeds the current level's need. The overflow carries into the next level, e.g. 95 of 100
    /// plus 10 gives a level up with 5 exp. After the first level up the gain is already folded in,
    /// so the loop goes on only while the leftover exceeds the next level's need.
    /// </summary>
    private void addExps(int exp)
    {
        addExp -= exp;
        var expConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        while (app.appData.userInfo.exp + exp > expConfig.Exp)
        {
            app.appData.userInfo.level++;
            app.cpsSystem.EventRequest(400 + app.appData.userInfo.level + "", "1");
            // Only reaching levels 3 to 6 is reported to the platform.
            if (app.appData.userInfo.level >= 3 && app.appData.userInfo.level <= 6)
            {
                app.platformSystem.reportEvent("level_" + app.appData.userInfo.level);
            }
            TextNowLevel.text = app.appData.userInfo.level + "";
            app.appData.userInfo.exp = app.appData.userInfo.exp + exp - expConfig.Exp;
            exp = 0;
            expConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        }
        app.appData.userInfo.exp += exp;
        DoSaveUserInfo();
        ExpSlider.value = app.appData.userInfo.exp * 1.0f / expConfig.Exp;
    }

    /// <summary>
    /// 计算退出本局游戏获得的金币
    /// </summary>
    private void CalcRewardGold()
    {
        // The coin item is chosen from the merge level minus 2, never below 1, e.g. merge level 2
        // or lower uses item 10001 and merge level 7 uses 10005.
        var mergeLevel = app.appData.mergeData.MergeLevel - 2;
        mergeLevel = mergeLevel >= 1 ? mergeLevel : 1;
        var itemConfig = app.configData.itemConfig[10000 + mergeLevel];

        // First place earns 10 times the item's current price times (100 - merge level), other
        // ranks 5 times, and the result is divided by 10000 with truncation, e.g. price 20000 at
        // merge level 10 in first place gives 20000 * 90 * 10 / 10000 = 1800.
        if (battleData.Ranking == 1)
        {
            addGold = app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 10;
        }
        else
        {
            addGold = app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 5;
        }
        addGold /= 10000;
        // The coin total is stored as a decimal string, so it is parsed, added to as a BigInteger
        // and written back as text.
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + addGold).ToString();
        DoSaveUserInfo();
        RewardItem1.setData(ItemType.Coin, null, addGold, 666, 1);
    }

    /// <summary>
    /// 计算退出本局游戏获得的钻石
    /// </summary>
    private void CalcRewardDiamond()
    {
        // Diamonds follow the same rule as exp, with config entries 29, 28 and 27 for ranks 1 to 3
        // and two per place above last for the rest, but with no MVP bonus.
        switch (battleData.Ranking)
        {
            case 1:
                addDiamond = app.configData.gameConfig[29].Value;
                break;
            case 2:
                addDiamond = app.configData.gameConfig[28].Value;
                break;
            case 3:
                addDiamond = app.configData.gameConfig[27].Value;
                break;
            default:
                addDiamond = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }

        app.appData.userInfo.diamonds += addDiamond;
        DoSaveUserInfo();
        RewardItem2.setData(ItemType.Diamond, null, addDiamond, 888, 1);
    }

    /// <summary>
    /// Only first place moves the dan up a star, and the reward slots show the dan reached after
    /// that move. Only the first two reward items of the dan config are shown, each given its count
    /// and the dan's claimed state.
    /// </summary>
    private void CalcDanReward()
    {
        var danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);

        if (battleData.Ranking == 1)
        {
            UpgradeStar(danRewardInfo);
            DoSaveUserInfo();
        }

        for (int i = 0; i < danRewardInfo.config.Items.Count; i++)
        {
            var item = app.configData.itemConfig[danRewardInfo.config.Items[i]];
            if (i == 0)
            {
                system.AddMediator(DanRewardItem1);
                DanRewardItem1.gameObject.SetActive(true);
                DanRewardItem1.setData(item.Type, danRewardInfo, danRewardInfo.config.Nums[i], i, 1, false, danRewardInfo.state);
            }
            if (i == 1)
            {
                system.AddMediator(DanRewardItem2);
                DanRewardItem2.gameObject.SetActive(true);
                DanRewardItem2.setData(item.Type, danRewardInfo, danRewardInfo.config.Nums[i], i, 1, false, danRewardInfo.state);
            }
        }
        rankState = danRewardInfo.state;
    }

    /// <summary>
    /// Pending medal changes, set by UpgradeStar, read when ShowDanChangePanel and ShowStarChange
    /// run, and cleared in ShowBtnAction.
    /// </summary>
    bool isRemoveDan = false;
    bool isRemoveStar = false;
    bool isAddDan = false;
    bool isAddStar = false;

    /// <summary>
    /// Adds one star. Going past the dan's star limit promotes to the next dan at star 1; at the
    /// last dan in the list the stars are capped at that limit instead, e.g. Dan 2 with a 3-star
    /// limit and 3 stars becomes Dan 3 with 1 star, sets isAddDan and sends event 28003. A new
    /// highest dan also updates maxDan and sends an event offset by 18000.
    /// </summary>
    private void UpgradeStar(DanRewardInfo danRewardInfo)
    {
        app.appData.userInfo.DanStar++;
        if (app.appData.userInfo.DanStar > danRewardInfo.config.Star)
        {
            if (app.appData.userInfo.Dan >= app.appData.danRewardData.list.Count)
            {
                app.appData.userInfo.Dan = app.appData.danRewardData.list.Count;
                app.appData.userInfo.DanStar = danRewardInfo.config.Star;
            }
            else
            {
                app.appData.userInfo.Dan++;
                app.appData.userInfo.DanStar = 1;
                isAddDan = true;
                if (app.appData.userInfo.Dan == 3)
                {
                    app.platformSystem.reportEvent("silver");
                }
            }

            danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            app.cpsSystem.EventRequest((28000 + app.appData.userInfo.Dan).ToString(), "1");
            if (app.appData.userInfo.Dan > app.appData.userInfo.maxDan)
            {
                app.cpsSystem.EventRequest((18000 + app.appData.userInfo.Dan).ToString(), "1");
                app.appData.userInfo.maxDan = app.appData.userInfo.Dan;
                if (app.appData.userInfo.Dan == 2)
                {
                    app.platformSystem.reportEvent("bronze");
                }
            }
        }
        else
        {
            isAddStar = true;
        }
    }

    /// <summary>
    /// Set only when the ad is watched to the end after a win; OnBtnContinueClick uses it to pick
    /// the event it sends.
    /// </summary>
    private bool isDouble = false;
    private void OnBtnDoubleClick()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("105", "1");
        }
        app.cpsSystem.ExtraRequest("3004", "1");
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("6", "1");
        }
        // The extra star is given only if the rewarded ad is watched to the end. Win and loss both
        // call UpgradeStar once more; they differ in the event sent and in isDouble.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                if (battleData.isFirstBattle == 1)
                {
                    app.cpsSystem.EventRequest("107", "1");
                }
                if (battleData.IsWin())
                {
                    app.cpsSystem.ExtraRequest("3005", "1");
                    isDouble = true;
                    BtnDouble.gameObject.SetActive(false);
                    var danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                    UpgradeStar(danRewardInfo);
                    danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                    DoSaveUserInfo();
                }
                else
                {
                    app.cpsSystem.ExtraRequest("3007", "1");
                    BtnDouble.gameObject.SetActive(false);
                    var danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                    UpgradeStar(danRewardInfo);
                    DoSaveUserInfo();
                }

                // Replays only the dan panel and star change steps of the timeline, starting at
                // once, to show the extra star.
                var totalTime = 0f;
                totalTime = ShowDanChangePanel(totalTime);
                totalTime = ShowStarChange(totalTime);
            }
        });
    }

    private void OnBtnContinueClick()
    {
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("106", "1");
        }
        app.cpsSystem.EventRequest("3006", "1");
        if (battleData.isFirstBattle == 0)
        {
            if (isDouble)
            {
                app.cpsSystem.EventRequest("7", "1");
            }
            else
            {
                app.cpsSystem.EventRequest("8", "1");
            }
        }
        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("108", "1");
        }
        // Goes back to the lobby and tells it whether the battle was lost.
        app.RunWithStage(new LobbyStage(), new LobbyStageData()
        {
            isBattleFailed = battleData.IsWin() == false
        });
    }

    /// <summary>
    /// The user info is committed only after the save command's promise resolves, so listeners see
    /// the change once it has been saved.
    /// </summary>
    private void DoSaveUserInfo()
    {
        new SaveUserInfoCmd(app).Send().Then(v =>
        {
            app.appData.userInfo.commit();
        });
    }

    /// <summary>
    /// Rebuilds the dan reward slots; through CalcDanReward a first place also runs UpgradeStar
    /// again.
    /// </summary>
    private void ChangeStar(object[] obj)
    {
        CalcDanReward();
    }
}
