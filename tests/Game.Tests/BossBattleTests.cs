using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The boss battle: the entry (daily free, ticket; the weapon skin's way), the fight with the mates,
// the result by damage rank.
public class BossBattleTests
{
    /// <summary>
    /// Hierarchy paths are matched as written, so a renamed prefab or a missing "(Clone)" breaks
    /// every lookup built on these.
    /// </summary>
    const string Ui = "GameApp/UI/uiLayer/";
    const string Boss = "Canvas/adapter/startBossGame";
    const string Prepare = Ui + "BattlePrepare(Clone)/";
    const string Head = Ui + "BossUI(Clone)/adapter/BossHead/";
    const string Rank = Ui + "BossUI(Clone)/adapter/BossRank/";
    const string Result = Ui + "BossResult(Clone)/";
    const string Claim = "GameApp/UI/topLayer/RewardUI(Clone)/RewardParent/thirdContent/txtBtn";

    static GameApp App
    {
        get { return Play.App; }
    }

    // A lobby (guide done) with no trial offer; freeUsed: today's free entry is taken.
    static PlayerSession Lobby(bool freeUsed = false)
    {
        Dictionary<string, object> prefs = new Dictionary<string, object> { { "Guide", Play.GuideDone } };
        if (freeUsed)
        {
            // Stamping today into boss_ticket_time marks the free entry as spent, because taking
            // the free entry writes that key (see the first test).
            prefs["boss_ticket_time"] = DateTime.Now.Ticks.ToString();
        }
        PlayerSession player = Play.Boot(prefs);
        // Written after Boot, so it lands on the config of the session just booted.
        App.configData.gameConfig[65].Value = 0;
        return player;
    }

    // The lobby's boss button, the prepare's first skill, the count-down: the fight is on (with the hero given).
    static PlayerSession Fight(int hero = 101)
    {
        PlayerSession player = Lobby();
        // Set before the boss button is tapped, so the battle is built with this hero.
        App.appData.userInfo.roldId = hero;
        player.Run("tap " + Boss);
        player.Run("tap " + Prepare + "skillBtns[0]");
        // Four seconds covers the count-down; the assert fails early if the fight has not started.
        player.Run("wait 4");
        Assert.Equal(GameState.Fight, Play.Battle.state);
        return player;
    }

    static int SavedCount(int itemId)
    {
        // Reads the persisted item_info rather than memory, so this shows what was saved. An item
        // with no entry counts as 0.
        JToken item = Play.Saved("item_info")["items"].FirstOrDefault(i => (int)i["ID"] == itemId);
        return item == null ? 0 : (int)item["count"];
    }

    [Fact]
    public void BossButtonTakesTheDailyFreeEntryThenATicket()
    {
        PlayerSession player = Lobby();
        Assert.Equal("每日免费", Play.Text(Boss + "/BossTick"));
        player.Run("tap " + Boss);
        Assert.True(Play.Active(Prepare + "skillBtns[0]"));
        // The free entry stamps today's date under boss_ticket_time; that stamp is what makes the
        // next entry need a ticket.
        Assert.True(Utils.SameDay(App.localStorageSystem.GetDate("boss_ticket_time"), DateTime.Now));

        // the free entry taken today, a ticket (the ad's offer without one is the lobby's daily boss ticket)
        player = Lobby(freeUsed: true);
        App.appData.itemData.AddItem(ItemUtils.CreateItem(App, 20006, 1, 0, 0));
        player.Run("tap " + Boss);
        Assert.True(Play.Active(Prepare + "skillBtns[0]"));
        // The only ticket was spent on entry, so no saved count is left.
        Assert.Equal(0, SavedCount(20006));
    }

    [Fact]
    public void WeaponSkinWayToTheBossSpendsATicketOrTellsWhereToGetOne()
    {
        PlayerSession player = Lobby();
        string way = Ui + "WeaponSkin(Clone)/contain/itemPrefab(Clone)/BtnWay";
        player.Run("tap Canvas/adapter/weaponSkin");
        player.Run("toggle " + Ui + "WeaponSkin(Clone)/toggles/toggle2");
        player.Run("tap " + way);
        Assert.Equal("进行对战或大转盘获得挑战券", Play.Text("GameApp/UI/tips"));
        // Without a ticket only the tip appears; the prepare screen must not open.
        Assert.False(Play.Active(Prepare));

        App.appData.itemData.AddItem(ItemUtils.CreateItem(App, 20006, 1, 0, 0));
        player.Run("tap " + way);
        Assert.True(Play.Active(Prepare + "skillBtns[0]"));
        Assert.Equal(0, SavedCount(20006));
        player.Run("tap " + Prepare + "skillBtns[0]");
        player.Run("wait 4");
        Assert.Equal(BattleType.Boss, Play.Battle.battleType);
    }

    [Fact]
    public void BossFightRunsByTheTreesWithTheReviveOfferRevivingBoxesSkillsOnTheirTimersAndTheLiveRanking()
    {
        PlayerSession player = Fight();
        BattleData bd = Play.Battle;
        BattleEntity me = bd.playerInfo;
        // The head bar starts full at 20000.
        Assert.Equal("20000/20000", Play.Text(Head + "HPText"));
        Assert.Equal("1. " + me.nick, Play.Text(Rank + "MyName"));
        Assert.Equal(5, bd.damageStatisticComponent.damageStatistic.Length);

        // a fallen player (the revival armour takes the first blow): the boss revive offer, revive at once by an ad
        Play.Strike(bd.bossInfo, me, 100000);
        Play.Strike(bd.bossInfo, me, 100000);
        // The revive count-down starts at 5.
        Assert.Equal("5", Play.Text(Ui + "BossRevive(Clone)/reviveTime"));
        player.Run("tap " + Ui + "BossRevive(Clone)/reviveBtn");
        Assert.False(BattleEntityComponent.IsDead(me));
        Assert.False(Play.Active(Ui + "BossRevive(Clone)"));

        // the boxes all broken come back three at a time on their timer (gameConfig 76, 77)
        bd.entityComponent.boxes.ForEach(b => Play.Strike(me, b, 1000));
        Func<int> boxes = () => bd.entityComponent.boxes.Count(b => !BattleEntityComponent.IsDead(b));
        Assert.Equal(0, boxes());
        float broken = Time.time;
        int revive = App.configData.gameConfig[76].Value;
        // Polls every 0.2 s for up to 5 s beyond the revive time, so a late revive fails here
        // rather than hanging.
        Assert.True(Play.WaitFor(player, () => boxes() > 0, revive + 5, 0.2f));
        // For example, with gameConfig 76 at 10, the boxes must be up between 6 and 10 s after
        // being broken.
        Assert.InRange(Time.time - broken, revive - 4, revive);
        Assert.Equal(App.configData.gameConfig[77].Value, boxes());

        // the boss's skills 2-4 open 10, 20 and 30 s (real time) after the start: until then only its hammer
        SkillComponent skills = bd.bossInfo.GetComponent<SkillComponent>();
        // A skill counts as cast once its cooldown is running.
        Func<int, bool> cast = i => skills.getSkillByIndex(i).cd > 0;
        Assert.False(cast(2) || cast(3) || cast(4));
        // Moving the start 15 s back passes skill 2's 10 s gate but not skill 3's 20 s gate,
        // without waiting in real time.
        bd.startTime = DateTime.Now.AddSeconds(-15);
        Assert.True(Play.WaitFor(player, () => cast(2), 15));
        Assert.False(cast(3) || cast(4));

        // the mates come for the boss: HP bar and ranking follow the damage
        Func<BattleEntity, bool> mate = p => p != me && p != bd.bossInfo;
        // Mates are every player but the hero and the boss; up to 120 s are allowed for one of
        // them to land boss damage.
        Assert.True(Play.WaitFor(player, () => bd.entityComponent.players.Any(p => mate(p) && p.GetComponent<DamageStatisticSelementComponent>().BossDamage > 0), 120));
        DamageStatisticSelementComponent first = bd.damageStatisticComponent.damageStatistic[0];
        // The rank row cuts names to five characters; Math.Min keeps Substring from throwing on
        // shorter names.
        Assert.StartsWith("1. " + first.nick.Substring(0, Math.Min(first.nick.Length, 5)), Play.Text(Rank + "Names[0]"));
        // Damage is shown truncated to a whole number.
        Assert.Equal(((int)first.BossDamage).ToString(), Play.Text(Rank + "Damages[0]"));
        // HP is rounded up, so 19999.2 still reads "20000/20000".
        Assert.Equal(Mathf.CeilToInt(bd.bossInfo.GetComponent<CurrentAttributeComponent>().hp) + "/20000", Play.Text(Head + "HPText"));
    }

    [Fact]
    public void ABoxRevivedBeforeItSinksStaysUpAndABrokenBoxStaysDown()
    {
        PlayerSession player = Fight();
        BattleData bd = Play.Battle;
        BoxEntity box = bd.entityComponent.boxes[0];
        MoveComponent move = box.GetComponent<MoveComponent>();
        // broken, then revived before it sinks (2 s): it stays up
        Play.Strike(bd.playerInfo, box, 1000);
        // One second stays inside the 2 s before it sinks.
        player.Run("wait 1");
        box.revive();
        box.commit();
        player.Run("wait 4");
        // After 4 s the revived box has not moved below ground level.
        Assert.Equal(0, move.pos.y);
        // broken again while it rises from under the ground: it rises no more
        Play.Strike(bd.playerInfo, box, 1000);
        // After 3.5 s the box has sunk; the revive then starts it rising.
        player.Run("wait 3.5");
        box.revive();
        box.commit();
        player.Run("wait 0.5");
        Play.Strike(bd.playerInfo, box, 1000);
        float y = move.pos.y;
        player.Run("wait 1");
        // Compared with <= because after the second break the box may only hold or go down.
        Assert.True(move.pos.y <= y);
    }

    [Fact]
    public void AnArchersShotHitsTheBoxAhead()
    {
        PlayerSession player = Fight(102);
        BattleData bd = Play.Battle;
        // the archer 3 m east of a box, facing it
        BoxEntity box = bd.entityComponent.boxes[0];
        MoveComponent move = bd.playerInfo.GetComponent<MoveComponent>();
        // 3 m along +x from the box. Facing -x below points both the forward and the rotate
        // direction at it.
        move.pos = box.GetComponent<MoveComponent>().pos + new Vector3(3, 0, 0);
        move.forward = move.rotateDirection = new Vector3(-1, 0, 0);
        move.commit();
        float hp = box.GetComponent<CurrentAttributeComponent>().hp;
        player.Run("tap Canvas/skillBtns[0]");
        player.Run("wait 1");
        // A shot takes exactly one HP off the box.
        Assert.Equal(hp - 1, box.GetComponent<CurrentAttributeComponent>().hp);
    }

    [Fact]
    public void BossFallsToTheKillTipThenTheResultRanksByDamageAndItsRewardIsSavedBackInTheLobby()
    {
        PlayerSession player = Fight();
        BattleData bd = Play.Battle;
        BattleEntity me = bd.playerInfo;
        BattleEntity mate = bd.entityComponent.players.First(p => p != me && p != bd.bossInfo);
        // Read before the drops, so the final check counts the drops and the chests.
        long coin = long.Parse(App.appData.userInfo.coin);
        // two coin drops lying together beside the hero are both picked up when it steps there
        MoveComponent move = me.GetComponent<MoveComponent>();
        Vector3 spot = move.pos + new Vector3(3, 0, 0);
        for (int i = 0; i < 2; i++)
        {
            // Two drops of item 666 at 100 each are the 200 in the final coin check.
            bd.entityComponent.AddCanPickItem(new PickItemEntity(ItemUtils.CreateItem(App, 666, 100, 0, 0), spot));
        }
        // The drops are left a second before the hero steps onto their spot.
        player.Run("wait 1");
        move.pos = spot;
        move.commit();
        player.Run("wait 1");
        Assert.Equal(2, me.drops.Count);

        Play.Strike(me, bd.bossInfo, 5000);
        // The mate's blow kills the boss. Its damage counts only up to the HP left: 20000 - 5000 =
        // 15000.
        Play.Strike(mate, bd.bossInfo, 100000);
        Assert.Equal(mate.nick, Play.Text(Ui + "KillBossTips(Clone)/name"));
        Assert.Equal("2. " + me.nick, Play.Text(Rank + "MyName"));
        player.Run("wait 5");

        // the plunder first; its close starts the exposure of the ranking's texts
        string row = Result + "Content/BossRusultItem(Clone)";
        Assert.Equal("1." + mate.nick, Play.Text(row + "/Name"));
        Assert.Equal("15000", Play.Text(row + "/Damage"));
        Assert.Equal("2." + me.nick, Play.Text(row + "#2/Name"));
        Assert.Equal("bg_me", PlayerSession.Find(row + "#2/Bg", out _).GetComponent<Image>().overrideSprite.name);
        Assert.Equal("2", Play.Text(Result + "boxCount"));
        Assert.Equal("3", Play.Text(Result + "fragmentCount"));
        // Captured before the plunder is closed, because the close is what changes this colour.
        Color before = PlayerSession.Find(row + "#2/Name", out _).GetComponent<Text>().color;
        player.Run("tap " + Ui + "BattleResultPlunder(Clone)/BtnGet");
        Assert.False(Play.Active(Ui + "BattleResultPlunder(Clone)"));
        Assert.NotEqual(before, PlayerSession.Find(row + "#2/Name", out _).GetComponent<Text>().color);

        player.Run("tap " + Result + "btn");
        player.Run("wait 2");
        Assert.Contains("[image item_31002]", player.Run("show"));
        player.Run("tap " + Claim);
        player.Run("wait 3");
        Assert.True(Play.Active("Canvas/adapter/startGame"));
        Assert.False(Play.Active(Ui + "SupportBoxView(Clone)"));
        // 3 fragments by rank 2, and the two chests' box-3 draws may add 2 each
        Assert.Contains(SavedCount(31002), new[] { 3, 5, 7 });
        // At least 200 from the drops plus 500 from each of the two chests.
        Assert.True(long.Parse((string)Play.Saved("user_info")["coin"]) >= coin + 200 + 2 * 500);
    }

    [Fact]
    public void RewardIsTheChestsAndFragmentsOfTheDamageRank()
    {
        Lobby();
        // rank 2's row (2 chests, 3 fragments) differs from every other rank's row
        BossRankConfig config = App.configData.bossRankConfigs[2];
        RewardData reward = null;
        // Then is expected to run inside Send; if it ran later, reward would still be null below.
        new GetBossRusultCmd(App).Send(new DamageStatisticSelementComponent { Rank = 2 }).Then(r => reward = (RewardData)r);
        // each chest opens to its three draws: 500 coins, an equipment, a third; the fragments come last
        Assert.Equal(1, reward.getType);
        Assert.Equal(1002, reward.boxType);
        Assert.Equal(config.Nums[0], reward.rewardList.Count(r => r.ItemId == 666));
        // Three draws per chest plus one fragment entry: 2 chests give 7 entries.
        Assert.Equal(config.Nums[0] * 3 + 1, reward.rewardList.Count);
        Assert.Equal(31002, reward.rewardList.Last().ItemId);
        Assert.Equal(config.Nums[1], reward.rewardList.Last().Count);
    }
}
