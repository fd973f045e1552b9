using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json;
using RSG;
using UnityEngine;
using Xunit;

// The treasure shop, the daily tasks with their activity chests, and the leaderboard.
public class ShopTasksAndLeaderboardTests
{
    const string Shop = "GameApp/UI/uiLayer/TreasureShopUI(Clone)/adapter/";
    const string Task = "GameApp/UI/uiLayer/TaskView(Clone)/adapter/";
    const string Rank = "GameApp/UI/uiLayer/RankView(Clone)/adapter/";
    const string TakeReward = "tap GameApp/UI/topLayer/RewardUI(Clone)/RewardParent/thirdContent/txtBtn";

    // Taps a button and, for a chest, waits for its opening before taking the reward.
    static void Buy(PlayerSession player, string button)
    {
        // Each step must answer "ok". The two-second wait covers the chest's opening before the
        // popup's button is tapped.
        Assert.Equal("ok", player.Run("tap " + button));
        player.Run("wait 2");
        Assert.Equal("ok", player.Run(TakeReward));
    }

    // The result of a command (they resolve at once).
    static object Result(IPromise<object> promise)
    {
        // The value is read only if Then runs at once, as it does for an RSG promise that is
        // already resolved. A pending or rejected promise leaves null, which the tests read as a
        // refused command.
        object result = null;
        promise.Then(value => result = value);
        return result;
    }

    [Fact]
    public void TheShopSellsItsSlotsChestsAndDailyGiftsAndKeepsThem()
    {
        PlayerSession player = Play.Lobby();
        GameApp app = Play.App;
        player.Run("tap Canvas/adapter/shop");

        // The free panel: 10 diamonds free, 30 by ad, coins free; once a day each.
        BigInteger coins = BigInteger.Parse(app.appData.userInfo.coin);
        // A new player's 100 diamonds become 100 + 10 + 30 = 140. A second tap on the same gift on
        // the same day answers an error.
        player.Run("tap " + Shop + "FreePanel/FreePrefab(Clone)#1/BtnBuy");
        player.Run("tap " + Shop + "FreePanel/FreePrefab(Clone)#2/BtnBuy");
        player.Run("tap " + Shop + "FreePanel/FreePrefab(Clone)#3/BtnBuy");
        Assert.StartsWith("error", player.Run("tap " + Shop + "FreePanel/FreePrefab(Clone)#1/BtnBuy"));
        Assert.Equal(140, app.appData.userInfo.diamonds);
        Assert.InRange((int)(BigInteger.Parse(app.appData.userInfo.coin) - coins), 110, 120);

        // The free slot and the ad slot come through the reward popup into the bag and are sold out.
        List<ShopItemInfo> slots = app.appData.shopItemsData.shopItemDatas;
        Buy(player, Shop + "ItemPanel/ShopPrefab(Clone)#1/BtnBuy");
        Buy(player, Shop + "ItemPanel/ShopPrefab(Clone)#2/BtnBuy");
        Assert.True(Play.Count(slots[0].itemId) > 0);
        // Status 1 marks a slot sold out. The two untouched slots stay at 0.
        Assert.Equal(new[] { 1, 1, 0, 0 }, slots.Select(s => s.receiveStatus));

        // The diamond chest costs 100, then 200; the ad chest counts down to its double roll.
        Buy(player, Shop + "TreasureChestPanel/ChasePrefab(Clone)#1/BtnBuy");
        Buy(player, Shop + "TreasureChestPanel/ChasePrefab(Clone)#2/BtnBuy");
        string screen = player.Show();
        // After one purchase the diamond chest asks 200, twice its price. The ad chest shows 4
        // openings left to its double roll, and 140 − 100 leaves 40 diamonds.
        Assert.Contains("Price \"200\"", screen);
        Assert.Contains("DescTxt \"4\"", screen);
        Assert.Equal(40, app.appData.userInfo.diamonds);

        // Too few diamonds for the 50-diamond slot: the diamond offer opens and nothing is bought.
        player.Run("tap " + Shop + "ItemPanel/ShopPrefab(Clone)#3/BtnBuy");
        // 40 is below the 50 asked, so the tap opens the diamond offer and the slot keeps status
        // 0.
        Assert.True(Play.Active("GameApp/UI/uiLayer/BuyDiamond(Clone)"));
        Assert.Equal(40, app.appData.userInfo.diamonds);
        Assert.Equal(0, slots[2].receiveStatus);

        // A new start restores the stock, the chest records and today's gifts.
        int[] items = slots.Select(s => s.itemId).ToArray();
        // The ids are taken before quitting because the booted app is read afresh from Play.App.
        // Boot reads the save from persistentDataPath.
        player.Run("quit");
        player.Boot(Application.persistentDataPath);
        app = Play.App;
        Assert.Equal(40, app.appData.userInfo.diamonds);
        Assert.Equal(items, app.appData.shopItemsData.shopItemDatas.Select(s => s.itemId));
        Assert.Equal(new[] { 1, 1, 0, 0 }, app.appData.shopItemsData.shopItemDatas.Select(s => s.receiveStatus));
        // One diamond-chest purchase and the ad chest's count of 4 survive the restart.
        Assert.Equal(1, app.appData.shopBoxesData.boxBuyRecord[4]);
        Assert.Equal(4, app.appData.shopBoxesData.ShopBox2AwardCount);
        player.Run("tap Canvas/adapter/shop");
        // Gift 2, claimed earlier, stays refused on the same day. Gift 4, never tapped, can still
        // be taken.
        Assert.StartsWith("error", player.Run("tap " + Shop + "FreePanel/FreePrefab(Clone)#2/BtnBuy"));
        Assert.Equal("ok", player.Run("tap " + Shop + "FreePanel/FreePrefab(Clone)#4/BtnBuy"));
    }

    [Fact]
    public void TheStockIsRolledPerSlotOnItsTimerAndTheChestsKeepTheirPriceRules()
    {
        PlayerSession player = Play.Lobby();
        GameApp app = Play.App;
        ShopItemsData shop = app.appData.shopItemsData;
        // The config value times 1000 gives the refresh period in the milliseconds that localTime
        // and limitTime use. The long literal keeps the product in long.
        long period = app.configData.gameConfig[7].Value * 1000L;

        // Each slot rolls a config of its position and an item of that config's box; sold-out slots come back.
        shop.shopItemDatas.ForEach(s => s.receiveStatus = 1);
        new RefreshShopItemsCmd(app).Send();
        Assert.Equal(new[] { 0, 1, 2, 3 }, shop.shopItemDatas.Select(s => s.config.Pos));
        foreach (ShopItemInfo s in shop.shopItemDatas)
        {
            Assert.Equal(0, s.receiveStatus);
            Assert.Contains(app.configData.boxByBoxIdConfigs[s.config.ItemID],
                b => b.ItemId == s.itemId && b.Level == s.level && b.Quality == s.quality);
        }
        Assert.Equal(app.updateSystem.localTime + period, shop.limitTime);

        // Once the refresh time has passed, the next second rolls again and sets the next time.
        shop.shopItemDatas.ForEach(s => s.receiveStatus = 1);
        // A limit equal to now is already due, so the per-second update during the 1.5 s wait
        // rolls again. The new limit may land up to 2000 ms short of a full period, since time
        // runs on during the wait.
        shop.limitTime = app.updateSystem.localTime;
        player.Run("wait 1.5");
        Assert.All(shop.shopItemDatas, s => Assert.Equal(0, s.receiveStatus));
        Assert.InRange(shop.limitTime - app.updateSystem.localTime, period - 2000, period);

        // The diamond chest costs its price times the purchases so far; too few diamonds changes nothing.
        ShopBoxInfo chest = app.appData.shopBoxesData.list[0];
        // The price is 100 times the purchases so far plus one: 350 − 100 − 200 = 50. The third,
        // at 300, is refused and the record stays at 2.
        app.appData.userInfo.diamonds = 350;
        Assert.NotNull(Result(new BuyShopBoxCmd(app).Send(chest)));
        Assert.NotNull(Result(new BuyShopBoxCmd(app).Send(chest)));
        Assert.Null(Result(new BuyShopBoxCmd(app).Send(chest)));
        Assert.Equal(50, app.appData.userInfo.diamonds);
        Assert.Equal(2, app.appData.shopBoxesData.boxBuyRecord[4]);

        // The ad chest rolls its box once, and twice on every fifth opening.
        ShopBoxInfo adChest = app.appData.shopBoxesData.list[1];
        // Each roll gives as many rewards as the item config has params. One opening yields rolls
        // rewards, and a double one yields 2 × rolls.
        int rolls = app.configData.itemConfig[adChest.config.ItemID].Param.Count;
        List<int> sizes = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            sizes.Add(((RewardData)Result(new BuyShopBoxCmd(app).Send(adChest))).rewardList.Count);
        }
        // Openings one to four count down, the fifth rolls twice and restarts the count, so after
        // six the count shows 4, as after one.
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 1 }.Select(n => n * rolls), sizes);
        Assert.Equal(4, app.appData.shopBoxesData.ShopBox2AwardCount);
    }

    [Fact]
    public void DailyTasksAreClaimedWithTheirVideoRepeatAndFillTheActivityChests()
    {
        PlayerSession player = Play.Lobby();
        GameApp app = Play.App;
        Assert.True(Play.Active("Canvas/adapter/task/task_red"));

        // An equipment from the shop's diamond chest advances the equipment task.
        player.Run("tap Canvas/adapter/shop");
        Buy(player, Shop + "TreasureChestPanel/ChasePrefab(Clone)#1/BtnBuy");
        player.Run("tap " + Shop + "BtnClose");

        Assert.Equal("ok", player.Run("tap Canvas/adapter/task"));
        // Task 1 gives its normal reward, then one video repeat; a second video is refused, which
        // leaves vedioCount 1. Task 8 is the equipment task, fed by the chest bought above.
        Buy(player, Task + "TaskContent/TaskItem(Clone)#1/BtnGet");
        Buy(player, Task + "TaskContent/TaskItem(Clone)#1/BtnVedio");
        Assert.StartsWith("error", player.Run("tap " + Task + "TaskContent/TaskItem(Clone)#1/BtnVedio"));
        Buy(player, Task + "TaskContent/TaskItem(Clone)#8/BtnGet");
        Assert.Equal(40, app.appData.userInfo.diamonds);
        Assert.Equal("40", Play.Text(Task + "ActiveTxt"));

        // The first chest (40 points) opens through the reward popup; the next one (80) is not reached yet.
        Buy(player, Task + "ActiveContent/ActiveItem(Clone)#1/Btn");
        player.Run("tap " + Task + "ActiveContent/ActiveItem(Clone)#2/Btn");
        Assert.False(Play.Active("GameApp/UI/topLayer/RewardUI(Clone)"));
        Assert.Contains("Box [image bx1g]", player.Show());
        // The dot is hidden once the claimable tasks and the 40-point chest are taken.
        Assert.False(Play.Active("Canvas/adapter/task/task_red"));

        // This is read straight from PlayerPrefs under "task_info", so the claims are checked as
        // written, not as held in memory.
        TaskData saved = JsonConvert.DeserializeObject<TaskData>(PlayerPrefs.GetString("task_info"));
        Assert.Equal(40, saved.currentActive);
        // The three 1s are task 1, task 8 and the 40-point chest. The video repeat is kept apart
        // in vedioCount.
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 1, 1, 0, 0 }, saved.taskInfos.Select(t => t.state));
        Assert.Equal(1, saved.taskInfos[0].vedioCount);
    }

    [Fact]
    public void TasksAdvanceByTheirConditionAndResetOnANewDay()
    {
        PlayerSession player = Play.Lobby();
        GameApp app = Play.App;
        TaskData tasks = app.appData.taskData;
        // Six merges leave task 7 at 5, so progress is capped. Daily_Equip counts for task 8 only
        // when its second argument is 1, and task 2 takes none of these.
        for (int i = 0; i < 6; i++)
        {
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Merge_Count, 0, 1);
        }
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_New_Merge, 0, 1);
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, 0, 1);
        Assert.Equal(5, tasks.GetTaskById(7).progress[0]);
        Assert.Equal(1, tasks.GetTaskById(6).progress[0]);
        Assert.Equal(0, tasks.GetTaskById(8).progress[0]);
        Assert.Equal(0, tasks.GetTaskById(2).progress[0]);
        new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Equip, 1, 1);
        Assert.Equal(1, tasks.GetTaskById(8).progress[0]);

        // The activity points of claimed tasks advance the chests.
        new GetTaskRewardCmd(app).Send(6);
        new GetTaskRewardCmd(app).Send(7);
        Assert.Equal(40, tasks.currentActive);
        Assert.True(tasks.GetTaskById(9).CanNormalReward());
        Assert.Equal(40, tasks.GetTaskById(10).progress[0]);

        // The same day keeps everything; a new day starts every task again (the login counts at once).
        player.Run("quit");
        player.Boot(Application.persistentDataPath);
        Assert.Equal(40, Play.App.appData.taskData.currentActive);
        // This is set before quitting so the save carries a login from yesterday. The next boot
        // then starts a new day, in which task 1 already shows 1.
        Play.App.appData.userInfo.lastLoginTime = DateTime.Now.AddDays(-1).Ticks;
        player.Run("quit");
        player.Boot(Application.persistentDataPath);
        tasks = Play.App.appData.taskData;
        Assert.Equal(0, tasks.currentActive);
        Assert.All(tasks.taskInfos, t =>
        {
            Assert.Equal((int)TaskState.Normal, t.state);
            Assert.Equal(0, t.vedioCount);
            Assert.Equal(t.Id == 1 ? 1 : 0, t.progress[0]);
        });
    }

    [Fact]
    public void TheSettledRankRewardIsClaimedOnceAndKept()
    {
        PlayerSession player = Play.Lobby();
        GameApp app = Play.App;
        RankData rank = app.appData.rankData;
        CareerType career = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId).config.Career;
        player.Run("tap Canvas/adapter/rank");
        // A player without a settled place sees the no-rank text and no reward button.
        Assert.Contains("SelfRankTxt \"无排名\"", player.Show());
        Assert.False(Play.Active(Rank + "BtnReward"));
        player.Run("tap " + Rank + "btnClose");

        // Today's kills put the player first at the next tick of the ladder; a minute after the settlement time
        // of the day's ladder, it gives first place on that ladder.
        rank.TodayKill[career] = 50;
        // Ten minutes since the last ladder tick makes one tick due on the next second, where 50
        // kills put the player first.
        rank.LastUpdateTime = DateTime.Now.AddMinutes(-10);
        // RankTime is gameConfig[66] + 1 minutes back and RewardTime is gameConfig[66] minutes
        // after it, so the settlement fell due a minute ago.
        rank.RankTime = DateTime.Now.AddMinutes(-app.configData.gameConfig[66].Value - 1);
        rank.RewardTime = rank.RankTime.AddMinutes(app.configData.gameConfig[66].Value);
        player.Run("wait 1");
        player.Run("tap Canvas/adapter/rank");
        Assert.Contains("LastReward [image jiaobiao_no1]", player.Show());
        RankRewardConfig first = app.configData.rankRewardConfigs.Find(r => r.Type == rank.RankType && r.Career == career && r.Rank == 1);
        Assert.Equal("ok", player.Run("tap " + Rank + "BtnReward"));
        Assert.StartsWith("error", player.Run("tap " + Rank + "BtnReward"));
        // This is the 100 starting diamonds plus first place's first reward count.
        Assert.Equal(100 + first.Nums[0], app.appData.userInfo.diamonds);

        player.Run("quit");
        player.Boot(Application.persistentDataPath);
        Assert.Equal(100 + first.Nums[0], Play.App.appData.userInfo.diamonds);
        Assert.Equal(first.Nums[1], Play.Count(first.Rewards[1]));
        // The claim survives the restart as LastRewardId 0.
        Assert.Equal(0, Play.App.appData.rankData.rankByType[rank.RankType][career].Find(r => r.config == null).LastRewardId);
    }

    [Fact]
    public void ASwitchOfCareerShowsThatCareersOwnPlaceAndFragmentRewards()
    {
        PlayerSession player = Play.Lobby();
        GameApp app = Play.App;
        RankData rank = app.appData.rankData;
        // A new player's hero is a warrior (toggle1): first among warriors, and the third place's reward, which the
        // player took at the last settlement, is diamonds alone.
        RankInfo warrior = rank.rankByType[rank.RankType][CareerType.Warrior].Find(r => r.config == null);
        // The third place's reward list is cut to one entry, so neither the player's own reward
        // nor the third row shows a fragment icon.
        warrior.Rank = 1;
        RankRewardConfig third = app.configData.rankRewardConfigs.Find(r => r.Type == rank.RankType && r.Career == CareerType.Warrior && r.Rank == 3);
        third.Rewards = new List<int> { 888 };
        warrior.LastRewardId = third.ID;
        RankInfo archer = rank.rankByType[rank.RankType][CareerType.Archer].Find(r => r.config == null);
        archer.LastRewardId = app.configData.rankRewardConfigs.Find(r => r.Type == rank.RankType && r.Career == CareerType.Archer && r.Rank == 2).ID;
        player.Run("tap Canvas/adapter/rank");
        Assert.False(Play.Active(Rank + "self/SelfRankTxt"));
        Assert.False(Play.Active(Rank + "self/SelfReward/FragmentIcon"));
        Assert.False(Play.Active(Rank + "content/RankItem(Clone)#3/Reward/Icon"));

        player.Run("toggle " + Rank + "toggles/toggle2");
        // Places beyond 20 show the no-rank text instead of a number.
        Assert.Equal(archer.Rank > 20 ? "无排名" : archer.Rank.ToString(), Play.Text(Rank + "self/SelfRankTxt"));
        Assert.True(Play.Active(Rank + "self/SelfReward/FragmentIcon/SelfFragmentIcon"));
        Assert.True(Play.Active(Rank + "content/RankItem(Clone)#3/Reward/Icon/FragmentIcon"));
    }

    [Fact]
    public void TheLadderClimbsOnItsTimerSettlesItsRewardsAndTurnsOverAfterADay()
    {
        Play.Lobby();
        GameApp app = Play.App;
        RankData rank = app.appData.rankData;
        List<RankInfo> list = rank.rankByType[RankType.Kill][CareerType.Archer];
        RankInfo me = list.Find(r => r.config == null);
        RefreshRankCmd ladder = new RefreshRankCmd(app);
        Action ranked = () =>
        {
            // Places run from 1 to n in list order, with kills never rising. Each line previews
            // the reward row of its place, or 0 where no row exists.
            for (int i = 0; i < list.Count; i++)
            {
                Assert.Equal(i + 1, list[i].Rank);
                Assert.True(i == 0 || list[i - 1].KillCount >= list[i].KillCount);
                RankRewardConfig row = app.configData.rankRewardConfigs.Find(r => r.Type == RankType.Kill && r.Career == CareerType.Archer && r.Rank == i + 1);
                Assert.Equal(row == null ? 0 : row.ID, list[i].PreviewReward);
            }
        };

        // Two ticks of gameConfig[63] s: each AI climbs within its UpRange twice, the player takes today's kills.
        int before = list.Sum(r => r.KillCount);
        // 25 minutes back covers two whole ticks. LastUpdateTime therefore moves on by 20 minutes,
        // not to now, which keeps the 5 minutes already spent in the current tick.
        DateTime last = DateTime.Now.AddMinutes(-25);
        rank.LastUpdateTime = last;
        rank.TodayKill[CareerType.Archer] = 50;
        ladder.secondUpdate();
        Assert.Equal(last.AddMinutes(20), rank.LastUpdateTime);
        Assert.Equal(1, me.Rank);
        // The sum grows by the player's 50 plus at most 2 × 20 for the AI climb over two ticks.
        Assert.InRange(list.Sum(r => r.KillCount) - before - 50, 0, 2 * 20);
        ranked();

        // The settlement: each line keeps the reward of its place, the counts start again, the next is a day later.
        Dictionary<RankInfo, int> previews = list.ToDictionary(r => r, r => r.PreviewReward);
        // A reward time one second past settles at once. The next one counts from the due time,
        // not from now.
        DateTime due = DateTime.Now.AddSeconds(-1);
        rank.RewardTime = due;
        ladder.secondUpdate();
        Assert.All(list, r => Assert.Equal(previews[r], r.LastRewardId));
        Assert.Equal(0, me.KillCount);
        Assert.Equal(0, rank.TodayKill[CareerType.Archer]);
        Assert.Equal(due.AddMinutes(app.configData.gameConfig[66].Value), rank.RewardTime);
        ranked();

        // After 24 h the board turns over from kills to wins, counted from today's midnight.
        rank.RankTime = DateTime.Now.AddHours(-25);
        ladder.secondUpdate();
        Assert.Equal(RankType.Win, rank.RankType);
        Assert.Equal(DateTime.Today, rank.RankTime);
        Assert.Equal(DateTime.Today.AddMinutes(app.configData.gameConfig[66].Value), rank.RewardTime);
    }
}
