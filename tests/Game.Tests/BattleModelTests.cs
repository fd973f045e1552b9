/*
 * These tests build a battle without the scene and step it frame by frame. Start boots a GameApp
 * from config with fresh player data, fills a BattleData by calling BattleLoadingSystem's private
 * Create methods through reflection, spreads the foes and boxes far from the player, and registers
 * a Frames system so that each update-system tick advances the battle. Run advances EngineLoop and
 * the update system together, which lets orders, buffs, bullets, AI and the end of the game
 * progress. Hit, Blow, Kill and Cast act directly through SkillExecutor and SkillUtils. Each test
 * calls Start first, which resets the static engine state and replaces app, bd, me and foes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The battle model: a battle built by BattleLoadingSystem's own methods on a config-loaded app,
// stepped by BattleSystem.frameUpdate through the app's update system, as in the game.
public class BattleModelTests
{
    /// <summary>
    /// A BattleSystem wired by hand: it gets the app and battle data, initialises, then registers
    /// itself so each app.updateSystem.Update call runs one of its frames.
    /// </summary>
    class Frames : BattleSystem
    {
        public Frames(GameApp a, BattleData d)
        {
            app = a;
            stageData = d;
            // DoInit runs only after both fields are assigned, so anything it reads from app or
            // stageData is already set.
            DoInit();
            app.updateSystem.regist(this);
        }
    }

    GameApp app;
    BattleData bd;
    BattleEntity me;
    /// <summary>
    /// Replaced in Start by the battle's players other than the player.
    /// </summary>
    List<BattleEntity> foes = new List<BattleEntity>();

    // The app as GameApp.LoadData fills it: config from Resources/Config, then the player's (fresh) data.
    void Start(BattleType type, int hero = 0)
    {
        // Engine state is static and shared between tests, so it is reset before every battle,
        // including the second Start within one test.
        Play.StopLeftStage();
        EngineLoop.Reset();
        EngineLoop.ContentRoot = AppContext.BaseDirectory;
        // The save directory is wiped recursively so GetUserInfoCmd and the others below start
        // from fresh player data rather than a previous test's save.
        string save = Path.Combine(Path.GetTempPath(), "battle-model-tests");
        if (Directory.Exists(save))
        {
            Directory.Delete(save, true);
        }
        EngineLoop.SaveDirectory = save;
        GameObject go = new GameObject("GameApp");
        // Kept inactive so Unity does not run the component's lifecycle callbacks; the systems it
        // needs are assigned by hand just below.
        go.SetActive(false);
        app = go.AddComponent<GameApp>();
        app.appData = new AppData();
        app.configData = new ConfigData();
        app.localStorageSystem = new LocalStorageSystem();
        app.assetSystem = new AssetSystem();
        app.updateSystem = new UpdateSystem();
        bool loaded = false;
        new GetConfigCmd(app).Send().Then(_ => loaded = true);
        // Then has already run here, so the config command completed synchronously; InitData below
        // needs that config.
        Assert.True(loaded);
        app.appData.InitData(app.configData);
        new GetUserInfoCmd(app).Send();
        new GetItemInfoCmd(app).Send();
        new GetRoleInfoCmd(app).Send();
        new GetWeaponSkinDataCmd(app).Send();

        // BattleLoadingSystem's completion step, the scene load aside
        BattleLoadingData loading = new BattleLoadingData { battleType = type, trialHeroID = hero };
        // The skills come from the trial hero's role config when a hero id is given (for example
        // 102), otherwise from the user's own role.
        loading.LockSkillList.AddRange(app.configData.roleConfig[hero != 0 ? hero : app.appData.userInfo.roldId].Skills);
        BattleLoadingSystem system = new BattleLoadingSystem();
        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
        // The field is read from BaseSystem, which declares it, with non-public instance flags.
        typeof(BaseSystem).GetField("app", flags).SetValue(system, app);
        typeof(BattleLoadingSystem).GetField("battleLoadingData", flags).SetValue(system, loading);
        bd = new BattleData { battleLoadingData = loading, battleType = type };
        bd.damageComponent = new DamageComponent(app, bd);
        // Calls the named non-public BattleLoadingSystem method with the shared bd, so each step
        // adds to the same battle.
        Action<string> create = m => typeof(BattleLoadingSystem).GetMethod(m, flags).Invoke(system, new object[] { bd });
        create("CreateMapData");
        create("CreatePlayerData");
        // Challenge battles get no boss.
        if (type != BattleType.Challenge)
        {
            create("CreateBossData");
        }
        // One extra entity per mapInfo.enemyCount: enemies in Challenge, mates in every other
        // type.
        for (int i = 0; i < bd.mapInfo.enemyCount; i++)
        {
            create(type == BattleType.Challenge ? "CreateEnemyData" : "CreateMateData");
        }
        me = bd.playerInfo;
        // In a Boss battle this list also holds the boss, which is why some tests exclude
        // bd.bossInfo.
        foes = bd.entityComponent.players.FindAll(p => p != me);
        // far apart: the player at the centre, the others and the boxes on wide circles
        for (int i = 0; i < foes.Count; i++)
        {
            // Radius 60, with angles 1.5 rad apart: i = 1 gives about (4.24, 0, 59.85), so no foe
            // starts within a skill's reach.
            Pos(foes[i]).pos = new Vector3(Mathf.Cos(i * 1.5f) * 60, 0, Mathf.Sin(i * 1.5f) * 60);
        }
        for (int i = 0; i < bd.entityComponent.boxes.Count; i++)
        {
            // The boxes sit on a 120 m circle, 0.6 rad apart, out of reach of the player and the
            // foes.
            Pos(bd.entityComponent.boxes[i]).pos = new Vector3(Mathf.Cos(i * 0.6f) * 120, 0, Mathf.Sin(i * 0.6f) * 120);
        }
        new Frames(app, bd);
        // Set after Frames is registered; the first tick then runs in the fight state.
        bd.state = GameState.Fight;
    }

    static MoveComponent Pos(BaseEntity e) => e.GetComponent<MoveComponent>();
    static CurrentAttributeComponent Cur(BaseEntity e) => e.GetComponent<CurrentAttributeComponent>();
    static AttributeComponent Attr(BaseEntity e) => e.GetComponent<AttributeComponent>();
    /// <summary>
    /// Returns null if the entity has no skill with that id.
    /// </summary>
    static SkillInfo Skill(BattleEntity e, int id) => e.GetComponent<SkillComponent>().skills.Find(s => s.id == id);

    // Game time, a frame at a time, as BaseApp.Update ticks the update system.
    void Run(float seconds, Action each = null)
    {
        // The frame count is seconds divided by the frame time, rounded; if the frame time were
        // 0.02, Run(0.5f) would step 25 frames. The callback runs after each frame's update.
        for (int i = 0; i < (int)Math.Round(seconds / EngineLoop.FrameTime); i++)
        {
            EngineLoop.Step();
            app.updateSystem.Update();
            each?.Invoke();
        }
    }

    // The foes keep still (their behaviour trees off) where a test is not about the AI.
    void Still()
    {
        // With no behaviour tree, the foes take no AI decisions and stay where they were placed.
        foes.ForEach(f => f.behaviorTree = null);
    }

    /// <summary>
    /// Returns the HP the target lost: 0 for an invincible target, and 1 for a box hit by any
    /// skill.
    /// </summary>
    static float Hit(BattleEntity by, BaseEntity target, SkillInfo skill)
    {
        float hp = Cur(target).hp;
        SkillExecutor.ExecuteSkill(by, target, skill, 0);
        return hp - Cur(target).hp;
    }

    // Every hero's second skill hits at once
    static float Blow(BattleEntity by, BattleEntity who)
    {
        return Hit(by, who, by.GetComponent<SkillComponent>().getSkillByIndex(2));
    }

    static void Kill(BattleEntity by, BattleEntity who)
    {
        // At 1 HP any damaging blow is lethal, unless something such as the near-death item
        // absorbs it.
        Cur(who).hp = 1;
        Blow(by, who);
    }

    bool Cast(BattleEntity who, SkillInfo skill)
    {
        // Targets are cleared and chosen again from the caster's current position. The result is
        // UseSkill's: false when the skill is already queued.
        skill.skillTarget.Clear();
        SkillUtils.SetSkillTarget(skill, Pos(who), bd, who);
        return SkillUtils.UseSkill(skill, who);
    }

    [Fact]
    public void CastRunsPreCastCastSpasticityHitsInRangeAndCachesTheNextSkill()
    {
        Start(BattleType.PvP);
        Still();
        BattleEntity near = foes.Find(f => f.roleConfig.Career == CareerType.Wizard);
        BattleEntity far = foes.Find(f => f != near);
        Pos(near).pos = new Vector3(0, 0, 2);
        Pos(far).pos = new Vector3(0, 0, 6);
        Attr(near).guard.equipValue = 0;
        float nearHp = Cur(near).hp, farHp = Cur(far).hp;
        SkillInfo whirl = Skill(me, 1002), roar = Skill(me, 1003);

        // The first cast starts at once; the second is cached to run after it.
        Assert.True(Cast(me, whirl));
        Assert.True(Cast(me, roar));
        // a skill already waiting is not queued twice
        Assert.False(Cast(me, roar));
        // Seeded with PreCastOrder because the first cast has already begun before any frame runs.
        List<string> orders = new List<string> { "PreCastOrder" };
        Run(3, () =>
        {
            // "-" stands for no current order; a name is recorded only when it differs from the
            // last one, so each order appears once per run.
            string name = me.GetCurrentOrder()?.GetType().Name ?? "-";
            if (orders[orders.Count - 1] != name)
            {
                orders.Add(name);
            }
        });
        // Both skills run pre-cast, cast and spasticity in order, and then the player is idle.
        Assert.Equal(new[] { "PreCastOrder", "CastOrder", "SpasticityOrder", "PreCastOrder", "CastOrder", "SpasticityOrder", "-" }, orders);
        // two hits of 1.5 x attack 110, x1.1 warrior on wizard; the one 6 m away is out of the 3 m range
        Assert.Equal(nearHp - 2 * 1.5f * 110 * 1.1f, Cur(near).hp, 2);
        Assert.Equal(farHp, Cur(far).hp);
        // the cooldown runs from the cast, paused while its orders run
        Assert.InRange(whirl.cd, 3, 5);
    }

    [Fact]
    public void DamageFollowsCritGuardInvincibleAndBoxRules()
    {
        Start(BattleType.PvP);
        Still();
        BattleEntity foe = foes.Find(f => f.roleConfig.Career == CareerType.Archer);
        List<DamageType> shown = new List<DamageType>();
        // The handler's second argument is the DamageType that was shown.
        bd.damageComponent.regist(DamageComponent.SHOW_DAMAGE, a => shown.Add((DamageType)a[1]));
        SkillInfo whirl = Skill(me, 1002), slash = Skill(me, 1001);
        Attr(foe).guard.equipValue = 0;

        // 1.5 × 110 = 165 with no crit and the archer's guard at 0.
        Assert.Equal(165, Hit(me, foe, whirl), 2);
        Attr(me).critical.buffValue = 100;
        // A certain crit doubles the hit: 330.
        Assert.Equal(330, Hit(me, foe, whirl), 2);
        Attr(foe).guard.buffValue = 100;
        // With guard at 100 the same hit drops to 99.
        Assert.Equal(99, Hit(me, foe, whirl), 2);
        // guard does not cover normal attacks
        Assert.Equal(220, Hit(me, foe, slash), 2);
        Assert.Equal(new[] { DamageType.DAMAGE, DamageType.CRITICAL, DamageType.DAMAGE, DamageType.CRITICAL }, shown);
        foe.GetComponent<RoleStatusComponent>().invincible = 1;
        // The invincible flag blocks the hit completely.
        Assert.Equal(0, Hit(me, foe, whirl));
        Assert.Equal(DamageType.Invincible, shown[shown.Count - 1]);

        // a box loses one point a hit whatever the attack, and breaks into things to pick up
        BoxEntity box = bd.entityComponent.boxes[0];
        int drops = 0;
        // Counts the pick-up items the broken box adds.
        bd.entityComponent.regist(BattleEntityComponent.ADD_CAN_PICK_ITEM, a => drops++);
        Assert.Equal(1, Hit(me, box, whirl));
        Cur(box).hp = 1;
        Hit(me, box, whirl);
        Assert.True(BattleEntityComponent.IsDead(box));
        Assert.True(drops > 0);
    }

    [Fact]
    public void BuffsChangeAnAttributeOrStateAndEndOnTime()
    {
        Start(BattleType.PvP);
        Still();
        BattleEntity foe = foes[0];
        Pos(foe).pos = new Vector3(0, 0, 2);
        SkillInfo foeSlash = foe.GetComponent<SkillComponent>().GetNormalSkill();

        Assert.True(Cast(me, Skill(me, 1003)));
        Run(1);
        // Skill 1003 raises attack from 110 to 165.
        Assert.Equal(165, Attr(me).attackValue, 2);
        Assert.True(Cast(me, Skill(me, 1004)));
        Run(1);
        // Skill 1004 stuns the foe 2 m away, which also blocks its normal attack.
        Assert.True(foe.GetComponent<RoleStatusComponent>().isStun());
        Assert.False(foe.IsCanCast(foeSlash));
        Run(1.5f);
        Assert.False(foe.GetComponent<RoleStatusComponent>().isStun());
        Assert.True(foe.IsCanCast(foeSlash));
        // Eight seconds after the 1003 cast the buff still holds; half a second later attack is
        // back to 110.
        Run(4.5f);
        Assert.Equal(165, Attr(me).attackValue, 2);
        Run(0.5f);
        Assert.Equal(110, Attr(me).attackValue, 2);
    }

    [Fact]
    public void ProjectileFliesHitsAndTimesOutOrDiesWithItsSkill()
    {
        Start(BattleType.PvP, 102);
        Still();
        BattleEntity foe = foes[0];
        Pos(foe).pos = new Vector3(0, 0, 6);
        SkillInfo shot = Skill(me, 2001);
        // The bullet's speed scales with attack speed; the base here is 20 per second.
        float speed = 20 * Attr(me).attackSpeedValue;

        Assert.True(Cast(me, shot));
        Run(0.4f);
        BulletEntity bullet = Assert.Single(bd.bulletComponent.bullets);
        Vector3 start = Pos(bullet).pos;
        Run(0.1f);
        // Over 0.1 s the bullet covers speed × 0.1, to one decimal place, moving towards +z, where
        // the foe is.
        Assert.Equal(speed * 0.1f, Vector3.Distance(start, Pos(bullet).pos), 1);
        Assert.True(Pos(bullet).pos.z > start.z);
        float hp = Cur(foe).hp;
        // The hit is applied directly rather than waiting for a collision; the damage is one
        // attack, × 1.1 against a warrior.
        SkillExecutor.ExecuteBulletBuffs(bullet, foe, ExecuteTime.HIT);
        Assert.Equal(Attr(me).attackValue * (foe.roleConfig.Career == CareerType.Warrior ? 1.1f : 1), hp - Cur(foe).hp, 2);
        Run(0.4f);
        // After a further 0.4 s of flight the bullet has expired.
        Assert.Empty(bd.bulletComponent.bullets);

        Run(1);
        Assert.True(Cast(me, shot));
        Run(0.4f);
        Assert.Single(bd.bulletComponent.bullets);
        // Interrupting the skill removes its bullet at once.
        me.InterruptSkill(shot);
        Assert.Empty(bd.bulletComponent.bullets);

        // a faster attack flies faster, as far as the skill's range (seen last a frame's step short of it)
        Run(3);
        // Adds a buff equal to the current attack speed.
        Attr(me).attackSpeed.buffValue = Attr(me).attackSpeed.value;
        Assert.True(Cast(me, shot));
        float flown = 0;
        // The distance from the launch point is rewritten each frame while a bullet exists, so it
        // keeps the last value seen before the bullet is removed.
        Run(1.5f, () => bd.bulletComponent.bullets.ForEach(b => flown = Vector3.Distance(me.GetComponent<HeroModelComponent>().bulletPos, Pos(b).pos)));
        Assert.InRange(flown, shot.skillConfig.Range - 1.5f, shot.skillConfig.Range);
    }

    [Fact]
    public void AiChasesATargetInRangeAndUsesASkill()
    {
        Start(BattleType.PvP);
        BattleEntity foe = foes[0];
        Pos(foe).pos = new Vector3(0, 0, 10);
        // a dead one next to it is no target
        Kill(me, foes[1]);
        Pos(foes[1]).pos = new Vector3(0, 0, 11);
        float hp = Cur(me).hp;
        float closest = 10;
        // Tracks the nearest approach during 10 s of AI.
        Run(10, () => closest = Mathf.Min(closest, Vector3.Distance(Pos(me).pos, Pos(foe).pos)));
        Assert.Same(me, foe.workingData.target);
        Assert.True(closest < 8);
        Assert.True(Cur(me).hp < hp);
    }

    [Fact]
    public void AiComboLongerThanItsSkillChainUsesTheSkillsThereAre()
    {
        foreach (BattleType type in new[] { BattleType.PvP, BattleType.Boss })
        {
            Start(type);
            BattleEntity foe = foes.Find(f => f != bd.bossInfo && f.roleConfig.Career != CareerType.Archer);
            // Only the chosen foe keeps its behaviour tree.
            foes.ForEach(f => f.behaviorTree = f == foe ? f.behaviorTree : null);
            // mostly a combo of three steps, where no skill has a next step
            foe.aIConfig.ComboRate = new List<float> { 0, 100, 100, 100 };
            // the mates of a boss battle fight the boss when no box is left
            bd.entityComponent.boxes.ForEach(b => Cur(b).hp = 0);
            BattleEntity target = type == BattleType.Boss ? bd.bossInfo : me;
            // Placed 1 m from its target so that a skill can reach it quickly.
            Pos(foe).pos = Pos(target).pos + new Vector3(0, 0, 1);
            float hp = Cur(target).hp;
            Run(10);
            Assert.True(Cur(target).hp < hp);
        }
    }

    [Fact]
    public void KillRaisesDeathKillCountMvpAndRanking()
    {
        Start(BattleType.PvP);
        Still();
        BattleEntity killer = foes[0], victim = foes[1];
        int mvpChanges = 0;
        string revive = null;
        bd.entityComponent.regist(BattleEntityComponent.MVP_CHANGE, a => mvpChanges++);
        bd.regist(BattleData.SHOW_REVIVE, a => revive = (string)a[0]);

        // The victim dies and the death is counted; the killer gets the kill and becomes MVP, with
        // a single MVP change event.
        Kill(killer, victim);
        Assert.True(victim.GetComponent<RoleStatusComponent>().isDead);
        Assert.Equal(1, Cur(victim).DeadCount);
        Assert.Equal(1, Cur(killer).killCount);
        Assert.True(bd.entityComponent.IsMVP(killer));
        Assert.Equal(1, mvpChanges);
        // A kill does not lower the enemy count.
        Assert.Equal(3, bd.mapInfo.enemyCount);
        Assert.Equal(killer.nick + " 击败了 " + victim.nick + "\n", bd.messageComponent.showText[0]);

        // the player's near-death item takes the first lethal blow and makes the player invincible a while
        Kill(killer, me);
        // The near-death item leaves the player alive with 1 to 5 HP.
        Assert.InRange(Cur(me).hp, 1, 5);
        Run(0.1f);
        // The invincibility that follows blocks the next blow completely.
        Assert.Equal(0, Blow(killer, me));
        // After 3.5 s the invincibility is over and the next lethal blow kills.
        Run(3.5f);
        Kill(killer, me);
        Assert.True(me.GetComponent<RoleStatusComponent>().isDead);
        Assert.Equal(2, Cur(killer).killCount);
        Assert.Equal(4, bd.Ranking);
        Assert.Equal(killer.nick, revive);
        Assert.Equal(3, bd.mapInfo.enemyCount);
    }

    [Fact]
    public void TheLastOneStandingOrTheBossDeathEndsTheGame()
    {
        Start(BattleType.PvP);
        Still();
        // All foes but the first are killed; the fight goes on while it stands.
        for (int i = 1; i < foes.Count; i++)
        {
            Kill(me, foes[i]);
        }
        Run(0.5f);
        Assert.Equal(GameState.Fight, bd.state);
        Kill(me, foes[0]);
        Run(0.5f);
        Assert.Equal(1, bd.Ranking);
        // Ranking is set within 0.5 s, but the settlement appears only within the next 4 s.
        Assert.False(bd.ShowSettlement);
        Run(4);
        Assert.True(bd.ShowSettlement);
        Assert.Equal(GameState.Settlement, bd.state);

        // Start resets everything, so a boss battle follows in the same test.
        Start(BattleType.Boss);
        Still();
        // the boss falls while the others stand
        Kill(me, bd.bossInfo);
        Run(0.5f);
        Assert.Equal(GameState.Fight, bd.state);
        Run(4);
        Assert.Equal(GameState.Settlement, bd.state);
    }
}
