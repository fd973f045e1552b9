/*
 * One selectable battle-mode card. setData fills it from a BattleModelInfo and staggers its entry
 * animation by list position. A click first checks the career restriction and then the Dan lock,
 * showing a tip and stopping if either fails. Otherwise it writes the chosen career and enemy
 * count into GMConfig, which the loading system reads. It then sends analytics, removes this
 * selection system and starts the battle flow.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattleModelItemMediator : BaseMediator
{
    [SerializeField]
    private Button Btn;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Desc;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private Image Lock;
    private AnimationState enter;
    private BattleModelData battleModelData;
    private BattleModelInfo info;
    private string CareerName;
    private DelayAction delayAction;
    public override IPromise DoInit()
    {
        battleModelData = (BattleModelData)systemData;
        app.touchSystem.Regist(Btn, OnChooseClick);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        // Unregisters the pending entry delay, so it cannot fire after the card stops.
        app.updateSystem.unregist(delayAction);
        return base.DoStop();
    }
    /// <summary>
    /// 根据配置信息更新数据
    /// </summary>
    /// <param name="info"></param>
    public void setData(BattleModelInfo info, int index)
    {
        // Rewinds the entry animation to its first frame and samples it, so the card shows that
        // pose. The animation is then disabled until the delay fires.
        enter = anim["enter"];
        enter.time = 0f;
        anim.Sample();
        enter.enabled = false;
        // Each card starts 0.1 s later than the previous one. For example, index 0 waits 0.1 s and
        // index 2 waits 0.3 s.
        delayAction = new DelayAction(0.1f + index * 0.1f, () => { enter.enabled = true; });
        app.updateSystem.regist(delayAction);
        this.info = info;
        Icon.sprite = app.assetSystem.loadBattleModelAsset(info.icon);
        Name.text = info.name;
        Desc.text = info.Desc;
        // CareerName is set only for the three careers. It is used only in the career-restriction
        // tip.
        switch (info.type)
        {
            case CareerType.Warrior:
                CareerName = "战士";
                break;
            case CareerType.Archer:
                CareerName = "枪手";
                break;
            case CareerType.Wizard:
                CareerName = "法师";
                break;
        }
        Lock.gameObject.SetActive(info.IsLock(app));
        // Locked cards take the disabled color from the icon's Button color block, and unlocked
        // cards take its normal color.
        Icon.color = info.IsLock(app) ? Icon.GetComponent<Button>().colors.disabledColor : Icon.GetComponent<Button>().colors.normalColor;
    }
    private void OnChooseClick()
    {
        RoleInfo roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        // The career check runs before the Dan lock check, so a wrong-career player sees only the
        // career tip.
        if (info.type > CareerType.None)
        {
            if (roleInfo.config.Career != info.type)
            {
                app.tipsSystem.Show("此战场仅限" + CareerName + "进入，请先更换职业。");
                return;
            }
        }
        if (info.IsLock(app))
        {
            // danConfigs is indexed by the unlock Dan, to name the rank in the tip.
            DanConfig danConfig = app.configData.danConfigs[info.UnLockDan];
            app.tipsSystem.Show("此战场达到" + danConfig.Name + "后可进入。");
            return;
        }
        // These globals feed CreateEnemyData's career filter and CreateMapData's enemy count for
        // the next battle.
        GMConfig.AI_Career = info.type;
        GMConfig.AI_COUNT = info.HeroCount;
        switch (info.battleModelType)
        {            
            case BattleModelType.Warrior:
                app.cpsSystem.ExtraRequest("900001", "1");
                break;
            case BattleModelType.Archer:
                app.cpsSystem.ExtraRequest("900002", "1");
                break;
            case BattleModelType.Wizard:
                app.cpsSystem.ExtraRequest("900003", "1");
                break;
            case BattleModelType.Middle:
                // The middle and high tiers send an event chosen by the current role's career. The
                // primary tier sends none.
                SendMiddleCps(roleInfo);
                break;
            case BattleModelType.Hight:
                SendHightCps(roleInfo);
                break;
        }
        // The selection system is removed before the battle flow starts.
        stage.RemoveBean(system);
        BattleFlowUtils.TrialAndBattle(app, battleModelData.battleType, info.battleModelType);
    }

    private void SendMiddleCps(RoleInfo roleInfo)
    {
        switch (roleInfo.config.Career)
        {
            case CareerType.Warrior:
                app.cpsSystem.ExtraRequest("900007", "1");
                break;
            case CareerType.Archer:
                app.cpsSystem.ExtraRequest("900008", "1");
                break;
            case CareerType.Wizard:
                app.cpsSystem.ExtraRequest("900009", "1");
                break;
        }
    }

    private void SendHightCps(RoleInfo roleInfo)
    {
        switch (roleInfo.config.Career)
        {
            case CareerType.Warrior:
                app.cpsSystem.ExtraRequest("9000013", "1");
                break;
            case CareerType.Archer:
                app.cpsSystem.ExtraRequest("9000014", "1");
                break;
            case CareerType.Wizard:
                app.cpsSystem.ExtraRequest("9000015", "1");
                break;
        }
    }
}
