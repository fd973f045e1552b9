/*
 * Sets up a battle stage. DoInit registers the battle systems and adds extra ones based on battle
 * type, guide state and the GM flag. DoStart shows the banner, hides the transition, starts the
 * battle music and announces the start. stageData must be a BattleData.
 */
using RSG;
using UnityEngine;
using UniRx;

public class BattleStage: BaseStage
{
    BattleData battleData;
    SkillInfo normalSkill;

    public override IPromise DoInit() {
        // This is a direct cast, so any other kind of stage data throws here.
        battleData = (BattleData)stageData;
        AddSystem(new FightUISystem(new FightUIData()));
        AddSystem(new MapSystem());
        AddSystem(new DropSystem());
        AddSystem(new BoxSystem());
        AddSystem(new RoleSystem());
        AddSystem(new HpSystem());
        AddSystem(new BulletSystem());
        AddSystem(new IndicateSystem());
        AddSystem(new FxSystem());
        AddSystem(new DamageSystem());
        AddSystem(new SafeAreaSystem());
        AddSystem(new BattleSystem());
        AddSystem(new WarnSystem());
        AddSystem(new ReviveSystem());

        // Boss battles get the boss UI; every other battle type gets the prop system instead.
        if (battleData.battleType == BattleType.Boss)
        {
            AddSystem(new BossUISystem());
        }
        else
        {
            AddSystem(new PropSystem());
        }

        if (app.appData.guideData.isGuide)
        {
            AddSystem(new GuideSystem());
        }

        if (Config.openGm)
        {
            AddSystem(new GMSystem());
        }
        return base.DoInit();
    }

    public override IPromise DoStart() {
        app.adSystem.ShowBanner();
        app.transitionSystem.Hide();
        app.audioSystem.PlayMusic("battle", true);

        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("100","1");
        }


        //为了shader预热能多播放一些特效，这里会设置多一点的时间
        if (battleData.battleLoadingData.time < 2.5f)
        {
            // A loading time of 1.0 becomes 2.5, while 3.0 is kept.
            battleData.battleLoadingData.time = 2.5f;
        }

        // The loading time is raised before ShowStart and commit, so listeners see the adjusted
        // value.
        battleData.ShowStart();
        battleData.commit();
        return base.DoStart();
    }

    public override IPromise DoStop() {

        return base.DoStop();
    }
}
