/*
 * Each test boots a lobby through Play and drives the game in-process with text commands sent
 * through PlayerSession.Run (tap, toggle, drag, wait, show), aimed at objects by path. It then
 * checks shown texts, active objects, battle data and the values saved to PlayerPrefs. Lobby sets
 * the trial-offer chance on the config the boot produced, and Arena builds on it to reach a
 * running fight with all skills taken. The wait commands let the game run, and the tests depend on
 * their lengths: one second after the start the battle is still counting down, and four seconds
 * reach the fight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The arena battle from the lobby's start button: mode choice, trial, prepare, the battle, the result.
public class ArenaBattleTests
{
    /// <summary>
    /// Object paths for Run and Play: panels opened at runtime appear as "(Clone)" under the UI
    /// layer, while the battle result view sits under Canvas.
    /// </summary>
    const string Ui = "GameApp/UI/uiLayer/";
    const string Prepare = Ui + "BattlePrepare(Clone)/";
    const string Trial = Ui + "RoleOrWeapSkinTrial(Clone)/";
    const string Result = "Canvas/BattleResultView/";

    // A lobby whose trial offer never (chance 0) or always (101) comes.
    static PlayerSession Lobby(int trialChance, Dictionary<string, object> prefs = null)
    {
        // The chance is set after booting, on the config that the boot produced.
        PlayerSession player = prefs == null ? Play.Lobby() : Play.Boot(prefs);
        Play.App.configData.gameConfig[65].Value = trialChance;
        return player;
    }

    // The arena battle on, its skills all taken free, from that lobby (set first: what the lobby changes before).
    static PlayerSession Arena(Action setFirst = null)
    {
        // Chance 0 makes the start button open the prepare screen directly; the wait of 4 covers
        // the countdown that the battle test traces from GameState.Prepare to GameState.Fight.
        PlayerSession player = Lobby(0);
        setFirst?.Invoke();
        player.Run("tap Canvas/adapter/startGame");
        player.Run("tap " + Prepare + "freeAllBtn");
        player.Run("wait 4");
        return player;
    }

    [Fact]
    public void ModeChoiceLocksByDanAndCareerThenFillsTheChosenArena()
    {
        // A finished guide and a first login three days back; with these saved values the start
        // button opens the mode choice instead of the prepare screen.
        PlayerSession player = Lobby(0, new Dictionary<string, object>
        {
            { "Guide", Play.GuideDone },
            { "first_login_time", DateTime.Now.AddDays(-3).Ticks.ToString() }
        });
        string mode = Ui + "BattleModel(Clone)/adapter/";
        player.Run("tap Canvas/adapter/startGame");
        Assert.Equal("进阶场", Play.Text(mode + "content/prefab(Clone)#2/Name"));

        // The advanced arena is locked below gold rank, so the tap only shows a tip and the choice
        // stays open.
        Assert.Equal("ok", player.Run("tap " + mode + "content/prefab(Clone)#2/Btn"));
        Assert.Equal("此战场达到黄金后可进入。", Play.Text("GameApp/UI/tips"));
        // The hero tab refills the same slots, and slot 2 becomes the gunner arena, which this
        // hero's career cannot enter.
        Assert.Equal("ok: on", player.Run("toggle " + mode + "tabs/HeroModel"));
        Assert.Equal("枪手场", Play.Text(mode + "content/prefab(Clone)#2/Name"));
        player.Run("tap " + mode + "content/prefab(Clone)#2/Btn");
        Assert.Equal("此战场仅限枪手进入，请先更换职业。", Play.Text("GameApp/UI/tips"));
        Assert.True(Play.Active(mode));

        // Slot 1 is open to the current career, so the choice closes and the prepare screen
        // follows.
        player.Run("tap " + mode + "content/prefab(Clone)#1/Btn");
        Assert.False(Play.Active(mode));
        player.Run("tap " + Prepare + "skillBtns[0]");
        player.Run("wait 4");
        // This arena holds 10 enemies, so the alive count is 11 with the player, and every fighter
        // is a Warrior.
        Assert.Equal(10, Play.Battle.mapInfo.totalEnemyCount);
        Assert.Equal("11", Play.Text("Canvas/aliveCount"));
        Assert.All(Play.Battle.entityComponent.players, p => Assert.Equal(CareerType.Warrior, p.roleConfig.Career));
    }

    [Fact]
    public void TrialOfASkinByAdGivesItsFragmentAndDecliningAHeroOpensThePrepare()
    {
        // With role 104 at status 2 no hero is offered, so the always-on trial falls to a weapon
        // skin.
        PlayerSession player = Lobby(101);
        Play.App.appData.roles.Find(r => r.roleId == 104).status = 2;
        player.Run("tap Canvas/adapter/startGame");
        Assert.Equal("武器皮肤试用", Play.Text(Trial + "title"));
        // The "(+1)" matches the single item 31001 that using the trial adds below.
        Assert.Equal("0/10 (+1)", Play.Text(Trial + "progress/progressTxt"));
        // Using the trial starts the battle with skin 30001 on the hero, puts one item 31001 in
        // the bag and its save, and still gives every career skill at level 1.
        player.Run("tap " + Trial + "BtnUse");
        player.Run("wait 4");
        Assert.Equal(30001, Play.Battle.playerInfo.GetComponent<HeroModelComponent>().weaponSkinInfo.ID);
        Assert.Equal(1, Play.Count(31001));
        Assert.Contains("31001", PlayerPrefs.GetString("item_info"));
        Assert.All(Play.Battle.playerInfo.GetComponent<SkillComponent>().GetCareerSkills(), s => Assert.Equal(1, s.level));

        player = Lobby(101);
        // With skin 30001 at state 1 the offer goes back to the hero trial.
        Play.App.appData.weaponSkinData.weaponSkins[WeaponType.Sword].Find(s => s.ID == 30001).state = 1;
        player.Run("tap Canvas/adapter/startGame");
        Assert.Equal("英雄试用", Play.Text(Trial + "title"));
        Assert.Equal("狂战士", Play.Text(Trial + "Name"));
        // Declining closes the trial and moves on to the prepare screen, not back to the lobby.
        player.Run("tap " + Trial + "BtnClose");
        Assert.False(Play.Active(Ui + "RoleOrWeapSkinTrial(Clone)"));
        Assert.True(Play.Active(Prepare + "skillBtns[0]"));
    }

    [Fact]
    public void TrialIsOfferedByChanceForALockedHeroOrSkinOfTheHerosCareer()
    {
        PlayerSession player = Lobby(0);
        GameApp app = Play.App;
        player.Run("tap Canvas/adapter/startGame");
        Assert.True(Play.Active(Prepare + "skillBtns[0]"));
        // Removing the open prepare screen lets the next start tap run the offer again, now at
        // chance 101.
        app.Stage.RemoveBean(app.Stage.GetBean<BattlePrepareSystem>());
        app.configData.gameConfig[65].Value = 101;
        player.Run("tap Canvas/adapter/startGame");
        Assert.True(Play.Active(Trial + "BtnUse"));
        Assert.Equal(1, RoleOrWeapSkinTrialSystem.getTrialConfig(app).Career);

        // With role 104 at status 1 the pick moves to skin 30001; once that skin is at state 2 as
        // well, nothing is left to offer and the result is null.
        app.appData.roles.Find(r => r.roleId == 104).status = 1;
        Assert.Equal(30001, RoleOrWeapSkinTrialSystem.getTrialConfig(app).Id);
        app.appData.weaponSkinData.weaponSkins[WeaponType.Sword].Find(s => s.ID == 30001).state = 2;
        Assert.Null(RoleOrWeapSkinTrialSystem.getTrialConfig(app));
    }

    [Fact]
    public void PrepareTakesAllThreeSkillsWithTheFreeUseAndSavesIt()
    {
        PlayerSession player = Lobby(0);
        player.Run("tap Canvas/adapter/startGame");
        Assert.Equal("旋风斩", Play.Text(Prepare + "skillBtns[0]/skillNames[0]"));
        Assert.Equal("我全都要", Play.Text(Prepare + "freeAllBtn/freeAllText"));
        // With a free use left only the free button shows, and the ad button stays hidden.
        Assert.False(Play.Active(Prepare + "adAllBtn"));
        player.Run("tap " + Prepare + "freeAllBtn");
        player.Run("wait 4");
        Assert.All(Play.Battle.playerInfo.GetComponent<SkillComponent>().GetCareerSkills(), s => Assert.Equal(1, s.level));
        // Taking all three skills also unlocks battle slot 3, and the spent free use is saved as
        // 0.
        Assert.False(Play.Active("Canvas/skillBtns[3]/locks[3]"));
        Assert.Equal(0, (int)Play.Saved("user_info")["freeAllSkillTimes"]);
    }

    [Fact]
    public void PreparePaysByFreeUseThenAllSkillCardThenAdWhoseFirstIsSkipped()
    {
        PlayerSession player = Lobby(0);
        GameApp app = Play.App;
        // the prepare screen as the lobby opens it; the one shown of its three "all skills" buttons
        Func<string> offer = () =>
        {
            // An earlier prepare screen is closed first and given a moment, so each call builds a
            // fresh one from the current free uses and cards.
            BattlePrepareSystem old = app.Stage.GetBean<BattlePrepareSystem>();
            if (old != null)
            {
                app.Stage.RemoveBean(old);
                player.Run("wait 0.1");
            }
            BattleFlowUtils.ShowBattlePrepare(app, BattleType.PvP, BattleModelType.Primary);
            return Play.Active(Prepare + "freeAllBtn") ? "free" : Play.Active(Prepare + "itemAllBtn") ? "item " + Play.Text(Prepare + "itemAllBtn/surplus") : "ad";
        };
        // Two of item 20002: the free use still wins over them, then with no free uses the card
        // button shows its remaining 2, and at count 0 only the ad is left.
        ItemInfo card = ItemUtils.CreateItem(app, 20002, 2, 0, 0);
        app.appData.itemData.AddItem(card);
        Assert.Equal("free", offer());
        app.appData.userInfo.freeAllSkillTimes = 0;
        Assert.Equal("item 剩余:2", offer());
        card.count = 0;
        Assert.Equal("ad", offer());

        // The first ad for all skills is waived with a tip and flagged in PlayerPrefs, and the
        // skills are still granted.
        player.Run("tap " + Prepare + "adAllBtn");
        Assert.Equal("运气爆棚！免除本次广告~", Play.Text("GameApp/UI/tips"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstAdAllSkill", 0));
        player.Run("wait 4");
        Assert.All(Play.Battle.playerInfo.GetComponent<SkillComponent>().GetCareerSkills(), s => Assert.Equal(1, s.level));
    }

    [Fact]
    public void ArenaBattleRunsFromTheCountDownToTheLastOneStanding()
    {
        PlayerSession player = Lobby(0);
        player.Run("tap Canvas/adapter/startGame");
        // Only the first skill is taken, so battle slot 1 unlocks and slot 2 stays locked.
        player.Run("tap " + Prepare + "skillBtns[0]");
        player.Run("wait 1");
        BattleData bd = Play.Battle;
        Assert.Equal(GameState.Prepare, bd.state);
        Assert.True(Play.Active("Canvas/kaizhan"));
        player.Run("wait 3");
        Assert.Equal(GameState.Fight, bd.state);
        Assert.Equal("5", Play.Text("Canvas/aliveCount"));
        Assert.True(Play.Active("Canvas/skillBtns[2]/locks[2]"));
        Assert.False(Play.Active("Canvas/skillBtns[1]/locks[1]"));

        MoveComponent move = bd.playerInfo.GetComponent<MoveComponent>();
        float x = move.pos.x;
        // Dragging the joystick to its right edge moves the hero more than one unit along +x.
        Assert.Equal("ok", player.Run("drag Canvas/Joystick Canvas/Joystick/right"));
        Assert.True(move.pos.x > x + 1);
        // Casting from slot 1 starts a 6 second cooldown and counts once in the battle's tally
        // under 1002 and once in daily task 5.
        player.Run("tap Canvas/skillBtns[1]");
        Assert.Equal("6", Play.Text("Canvas/skillBtns[1]/cdTexts[1]"));
        Assert.Equal(1, bd.skillUserCount[1002]);
        TaskData tasks = Play.App.appData.taskData;
        Assert.Equal(1, tasks.GetTaskById(5).progress[0]);

        BattleEntity foe = bd.entityComponent.players.Find(p => p != bd.playerInfo);
        // A first lethal hit leaves the player at 1 to 5 hp; the second kills, and half a second
        // later the revive view names the killer.
        Play.Strike(foe, bd.playerInfo, 100000);
        Assert.InRange(bd.playerInfo.GetComponent<CurrentAttributeComponent>().hp, 1, 5);
        Play.Strike(foe, bd.playerInfo, 100000);
        player.Run("wait 0.5");
        Assert.Equal("你被 " + foe.nick + " 击败了", Play.Text(Ui + "Revive(Clone)/killTip"));
        // Reviving brings the player back, and the alive count stays at 5.
        player.Run("tap " + Ui + "Revive(Clone)/reviveBtn");
        Assert.False(Play.Active(Ui + "Revive(Clone)"));
        Assert.True(bd.playerInfo.GetComponent<CurrentAttributeComponent>().IsAlive);
        Assert.Equal("5", Play.Text("Canvas/aliveCount"));

        int diamonds = Play.App.appData.userInfo.diamonds;
        // Runs the game until the result's continue button shows, with 300 as the limit; by then
        // one fighter is left.
        Assert.True(Play.WaitFor(player, () => Play.Active(Result + "BtnNormalContent/BtnContinue"), 300));
        Assert.Equal("1", Play.Text("Canvas/aliveCount"));
        Assert.False(Play.Active(Ui + "Revive(Clone)"));
        // Index 0 is padding because ranks start at 1: ranks 1 to 3 take 100, 50 and 30, and lower
        // ranks get 2 per fighter below them, so with 4 enemies rank 4 gives (4 + 1 - 4) * 2 = 2
        // and rank 5 gives 0.
        int[] byRank = { 0, 100, 50, 30 };
        int expected = bd.Ranking <= 3 ? byRank[bd.Ranking] : (bd.mapInfo.totalEnemyCount + 1 - bd.Ranking) * 2;
        Assert.Equal(expected.ToString(), Play.Text(Result + "RewardItem2/TextNum"));
        Assert.Equal(diamonds + expected, Play.App.appData.userInfo.diamonds);
        // The daily tasks count the player's own casts and kills, not the AI heroes'.
        Assert.Equal(1, tasks.GetTaskById(5).progress[0]);
        Assert.Equal(bd.playerInfo.GetComponent<CurrentAttributeComponent>().killCount, tasks.GetTaskById(3).progress[0]);
    }

    [Fact]
    public void AWinRaisesTheDanShowsThePlunderAndTheSkillChoiceAndSavesOnContinue()
    {
        PlayerSession player = Lobby(0);
        GameApp app = Play.App;
        // Three stars before this win, so the win lifts Dan to 2.
        app.appData.userInfo.DanStar = 3;
        app.appData.battleResultBoxData.exp = 50;
        player.Run("tap Canvas/adapter/startGame");
        player.Run("tap " + Prepare + "freeAllBtn");
        player.Run("wait 4");
        BattleData bd = Play.Battle;
        List<PickItemEntity> dropped = new List<PickItemEntity>();
        // Catches each pick-up item that appears, so the player can be moved onto the box's drop.
        bd.entityComponent.regist("add-can-pick-item", a => dropped.Add((PickItemEntity)a[0]));
        Play.Strike(bd.playerInfo, bd.entityComponent.boxes[0], 100000);
        MoveComponent move = bd.playerInfo.GetComponent<MoveComponent>();
        // After moving onto the drop and committing, one second later it is in the player's drops.
        move.pos = dropped[0].GetComponent<MoveComponent>().pos;
        move.commit();
        player.Run("wait 1");
        Assert.Single(bd.playerInfo.drops);

        // After one kill, task 3 counts it and task 4 does not yet, and the kill message names the
        // player. The player reaches level 2 and is offered a choice led by Strength, and picking
        // it gives skill config 51 at level 1.
        Play.Strike(bd.playerInfo, bd.entityComponent.players.Find(p => p != bd.playerInfo), 100000);
        player.Run("wait 0.5");
        Assert.Equal("1", Play.Text("Canvas/killCount"));
        Assert.Equal(new[] { 1, 0 }, new[] { 3, 4 }.Select(id => app.appData.taskData.GetTaskById(id).progress[0]));
        Assert.Contains(bd.playerInfo.nick + " 击败了", Play.Text("Canvas/MessageBack/Message"));
        Assert.Equal(2, bd.playerInfo.GetComponent<CurrentAttributeComponent>().level);
        Assert.Equal("力量", Play.Text("Canvas/chooseView/chooseBtns[0]/chooseNames[0]"));
        player.Run("tap Canvas/chooseView/chooseBtns[0]");
        Assert.False(Play.Active("Canvas/chooseView"));
        Assert.Equal(1, bd.playerInfo.GetComponent<SkillComponent>().GetSkillByConfigId(51).level);

        // Killing the rest gives rank 1, four kills in today's tally for the career, and saved
        // tasks with task 3 at 4 and task 4 at 1.
        foreach (BattleEntity foe in bd.entityComponent.players.ToArray())
        {
            if (foe != bd.playerInfo)
            {
                Play.Strike(bd.playerInfo, foe, 100000);
            }
        }
        player.Run("wait 5");
        Assert.Equal(1, bd.Ranking);
        Assert.Equal(2, app.appData.userInfo.Dan);
        Assert.Equal(4, app.appData.rankData.TodayKill[bd.playerInfo.roleConfig.Career]);
        TaskData saved = Newtonsoft.Json.JsonConvert.DeserializeObject<TaskData>(PlayerPrefs.GetString("task_info"));
        Assert.Equal(new[] { 4, 1 }, new[] { 3, 4 }.Select(id => saved.GetTaskById(id).progress[0]));
        string plunder = Ui + "BattleResultPlunder(Clone)/";
        Assert.True(Play.Active(plunder + "FirstAwardPanelContent/BattleResultRewardItem(Clone)"));
        int diamonds = app.appData.userInfo.diamonds;
        // Taking the plunder leads to the dan change and the result view: 100 diamonds for rank 1
        // and 120 exp.
        player.Run("tap " + plunder + "BtnGet");
        Assert.True(Play.Active(Ui + "DanChange(Clone)"));
        Assert.Equal("100", Play.Text(Result + "RewardItem2/TextNum"));
        Assert.Equal("+120", Play.Text(Result + "TextNowAddExp"));
        Assert.True(Play.WaitFor(player, () => Play.Active("GameApp/UI/topLayer/RewardUI(Clone)"), 20));
        Assert.True(Play.Active(Result + "BtnNormalContent/BtnContinue"));

        // After the double button DanStar reads 2; continuing returns to the lobby and saves Dan,
        // stars, diamonds and the box index.
        player.Run("tap " + Result + "BtnNormalContent/BtnDouble");
        Assert.Equal(2, app.appData.userInfo.DanStar);
        player.Run("tap " + Result + "BtnNormalContent/BtnContinue");
        player.Run("wait 2");
        Assert.True(Play.Active("Canvas/adapter/startGame"));
        JObject user = Play.Saved("user_info");
        Assert.Equal(2, (int)user["Dan"]);
        Assert.Equal(2, (int)user["DanStar"]);
        Assert.Equal(app.appData.userInfo.diamonds, (int)user["diamonds"]);
        Assert.True(app.appData.userInfo.diamonds >= diamonds);
        Assert.Equal(1, (int)Play.Saved("battle_result_box")["index"]);
    }

    [Fact]
    public void AStunPutOnAndTakenOffAgainAndAgainLeavesTwoStunsTwoEffects()
    {
        BuffConfig stun = null;
        PlayerSession player = Arena(() =>
        {
            // Buff config 4 gets a stun effect prefab before the battle starts, so each live stun
            // shows one xuanyun(Clone).
            stun = Play.App.configData.buffConfigs[4];
            stun.Fx = "Battle/Prefabs/SpecialEffects/xuanyun";
        });
        BattleEntity me = Play.Battle.playerInfo;
        BuffComponent buffs = me.GetComponent<BuffComponent>();
        // Applies a fresh stun with time 100 to the player and commits it at once.
        Func<BuffInfo> add = () =>
        {
            BuffInfo buff = new BuffInfo { config = stun, source = me, target = me, time = 100 };
            buffs.AddBuff(buff);
            buffs.commit();
            return buff;
        };
        // Forty committed add-and-remove rounds must leave no effect behind, so the two stuns
        // added afterwards show exactly two effect objects in the show output.
        for (int i = 0; i < 40; i++)
        {
            buffs.RemoveBuff(add());
            buffs.commit();
        }
        add();
        add();
        Assert.Equal(2, player.Run("show").Split('\n').Count(line => line.Trim() == "xuanyun(Clone)"));
    }

    [Fact]
    public void FragmentsPickedUpInTheBattleReachTheBagFromThePlunder()
    {
        PlayerSession player = Arena();
        BattleData bd = Play.Battle;
        MoveComponent move = bd.playerInfo.GetComponent<MoveComponent>();
        // Places two of item 31002 three units along +x from the player.
        Vector3 spot = move.pos + new Vector3(3, 0, 0);
        bd.entityComponent.AddCanPickItem(new PickItemEntity(ItemUtils.CreateItem(Play.App, 31002, 2, 0, 0), spot));
        player.Run("wait 1");
        // After a second, the player steps onto the item and picks it up.
        move.pos = spot;
        move.commit();
        player.Run("wait 1");
        Assert.Single(bd.playerInfo.drops);

        foreach (BattleEntity foe in bd.entityComponent.players.ToArray())
        {
            if (foe != bd.playerInfo)
            {
                Play.Strike(bd.playerInfo, foe, 100000);
            }
        }
        player.Run("wait 5");
        // Once the battle is won, taking the plunder moves both items into the bag and into the
        // saved item_info.
        player.Run("tap " + Ui + "BattleResultPlunder(Clone)/BtnGet");
        Assert.Equal(2, Play.Count(31002));
        Assert.Contains(Play.Saved("item_info")["items"], i => (int)i["ID"] == 31002 && (int)i["count"] == 2);
    }
}
