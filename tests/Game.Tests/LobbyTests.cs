/*
 * Drives the lobby through a PlayerSession and checks its hub, reward popup, sign-in, level and
 * dan rewards, dial, offline earnings and ad purchases. The helpers User, Coin and Role read the
 * live app data. Shown parses the text dump of the screen. Spin and BackTwoHoursLater bundle
 * sequences that some tests repeat. Tests usually set app data directly before opening a screen,
 * because a screen reads that data when it opens. They then check the live values and the JSON
 * saved in PlayerPrefs, which Play.Saved reads.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby: hub, reward popup, sign-in, level and dan rewards, dial, offline earnings, coins/diamonds by ad.
public class LobbyTests
{
    const string Ui = "GameApp/UI/uiLayer/";
    const string Popup = "GameApp/UI/topLayer/RewardUI(Clone)/";
    /// <summary>
    /// Take accepts the popup's offer once, Double takes it twice by ad, and TakeHero uses the
    /// separate button shown for a hero reward.
    /// </summary>
    const string Take = "tap " + Popup + "RewardParent/thirdContent/txtBtn";
    const string Double = "tap " + Popup + "RewardParent/thirdContent/BtnThird";
    const string TakeHero = "tap " + Popup + "RewardParent/BtnReward";
    /// <summary>
    /// The trailing # takes the row index that each test appends; Rows + "3" is the row the tests
    /// treat as level 3. Tiers works the same way for dan tiers.
    /// </summary>
    const string Rows = Ui + "LevelUpAward(Clone)/adapter/scrollView/content/LevelRewardItem(Clone)#";
    const string Tiers = Ui + "DanRewardUI(Clone)/adapter/ItemContent/DanItem(Clone)#";
    const string Dial = Ui + "DialUI(Clone)/adapter/";
    const string Sign = Ui + "Sign(Clone)/";

    static UserInfo User
    {
        get { return Play.App.appData.userInfo; }
    }

    static long Coin
    {
        // Coin is stored as a string, so it is parsed on every read; a non-numeric value would
        // throw.
        get { return long.Parse(User.coin); }
    }

    static int Role(int roleId)
    {
        // Find returns null for an unknown roleId, and reading status then throws. The tests read
        // 1 after a hero's first claim and 2 once it is fully owned.
        return Play.App.appData.roles.Find(r => r.roleId == roleId).status;
    }

    // The number the popup shows on its item with that icon ("1.5K" is 1500).
    static long Shown(string screen, string icon)
    {
        // The dump line after the icon's line must hold the number in quotes. Splitting on quotes
        // takes the first quoted text, the K is trimmed and the result is multiplied by 1000 when
        // the text ends in K. For example, "1.5K" becomes 1.5 × 1000 = 1500. ElementAt throws if
        // the icon is missing or is on the last line.
        string line = screen.Split('\n').SkipWhile(l => !l.Contains("ImgIcon [image " + icon + "]")).ElementAt(1);
        return (long)(double.Parse(line.Split('"')[1].TrimEnd('K')) * (line.Contains("K\"") ? 1000 : 1));
    }

    [Fact]
    public void TheLobbyShowsTheSavedPlayerTurnsTheHeroAndOpensItsScreens()
    {
        PlayerSession player = Play.Lobby();
        User.level = 3;
        User.exp = 120;
        User.Dan = 2;
        User.DanStar = 1;
        User.dialFree = 0;
        // The values are set live, then quit and Boot, so the lobby shows them as loaded at start.
        player.Run("quit");
        player.Boot(Application.persistentDataPath);

        Assert.Equal("3", Play.Text("Canvas/adapter/lvTxt"));
        Slider exp = EngineLoop.FindPath("Canvas/adapter/expBar").GetComponent<Slider>();
        // At level 3 with exp 120, the bar's value is 120 and its maximum is 300.
        Assert.Equal(new[] { 120f, 300f }, new[] { exp.value, exp.maxValue });
        Assert.Equal("白银", Play.Text("Canvas/adapter/dan/danTxt"));
        // DanStar 1 shows one lobby_star1 image followed by two lobby_star2 images.
        Assert.Contains("starGrid\n        starImg(Clone) [image lobby_star1]\n        starImg(Clone) [image lobby_star2]\n"
            + "        starImg(Clone) [image lobby_star2]\n", player.Show());
        // The grid holds just the dan's stars after the lobby's first commits and after a dan change.
        Transform stars = EngineLoop.FindPath("Canvas/adapter/dan/starGrid").transform;
        player.Run("wait 10");
        Assert.Equal(3, stars.childCount);
        User.Dan = 5;
        // Commit is needed because data handlers fire only on commit; Dan 5 then rebuilds the grid
        // with four stars.
        User.commit();
        player.Run("wait 1");
        Assert.Equal(4, stars.childCount);
        Assert.Equal("21", Play.Text("Canvas/adapter/rank/rankTxt"));
        Assert.True(Play.Active("Canvas/adapter/levelReward/lv_red") && Play.Active("Canvas/adapter/sign/sign_red"));
        Assert.False(Play.Active("Canvas/adapter/dial/dial_red") || Play.Active("Canvas/adapter/hero/hero_red"));

        // A drag across the hero picture turns the hero model by the drag's width.
        Assert.Equal("ok", player.Run("drag Canvas/adapter/RoleImage Canvas/adapter/hero"));
        // The y angle is compared to three decimal places.
        Assert.Equal(300f, EngineLoop.FindPath("UIRoleView(Clone)/ModelParent/Warrior(Clone)").transform.localEulerAngles.y, 3);

        // Each lobby button (but the two battle entries) opens one more screen.
        Transform layer = EngineLoop.FindPath("GameApp/UI/uiLayer").transform;
        // Screens are not closed between taps, so each tap must add one more child to the uiLayer.
        foreach (string button in new[] { "addCoin", "addDiamond", "setting", "levelReward", "shop", "equip", "hero", "task",
            "sign", "dan", "dial", "newbie", "weaponSkin", "rank" })
        {
            int screens = layer.childCount;
            player.Run("tap Canvas/adapter/" + button);
            Assert.True(layer.childCount == screens + 1, button + " opens no screen");
        }
    }

    [Fact]
    public void TheRewardPopupGrantsOnceOrTwiceByAdShowsAChestOpeningFirstAndSaves()
    {
        PlayerSession player = Play.Lobby();
        // Sign-in day 4 is a chest of coins and a piece of equipment, shown at once (getType 0), taken twice by ad.
        Play.App.appData.signInfo.day = 3;
        player.Run("tap Canvas/adapter/sign");
        player.Run("tap " + Sign + "BtnParent/btnSign");
        string screen = player.Show();
        // The coin amount is read from the popup itself, so the doubled check follows whatever the
        // chest shows.
        long coin = Coin, coins = Shown(screen, "item_666");
        int items = Play.App.appData.itemData.items.Count;
        // The absence of BoxAniParent shows the reward at once, with no opening animation.
        Assert.DoesNotContain("BoxAniParent", screen);
        player.Run(Double);
        // Taking it by ad doubles it: twice the shown coins and two equipment items.
        Assert.Equal(coin + 2 * coins, Coin);
        Assert.Equal(items + 2, Play.App.appData.itemData.items.Count);
        Assert.False(Play.Active(Popup));
        // The popup's grant is saved right away, both the coin string and the item list.
        Assert.Equal(User.coin, Play.Saved("user_info")["coin"].ToString());
        Assert.Equal(items + 2, Play.Saved("item_info")["items"].Count());

        // A stack item (day 6: a lottery ticket) is added; a chest (the reached dan tier 3) opens first.
        Play.App.appData.signInfo.day = 5;
        // Backdating the last sign-in by a day makes the next claim available, moving day 5 to day
        // 6.
        Play.App.appData.signInfo.lastSignTime = DateTime.Now.AddDays(-1).Ticks;
        player.Run("tap " + Sign + "btnClose");
        player.Run("tap Canvas/adapter/sign");
        player.Run("tap " + Sign + "BtnParent/btnSign");
        player.Run(Take);
        Assert.Equal(1, Play.Count(20001));
        User.Dan = 3;
        player.Run("tap Canvas/adapter/dan");
        // Dan 3 reaches tier 3, whose reward is a chest, so the opening animation plays before the
        // reward list.
        player.Run("tap " + Tiers + "3/BtnReward");
        Assert.True(Play.Active(Popup + "BoxAniParent"));
        Assert.Equal("1001", EngineLoop.FindPath(Popup + "BoxAniParent/BoxIcon").GetComponent<Image>().sprite.name);
        Assert.False(Play.Active(Popup + "RewardParent"));
        // After 1.5 s the animation has ended and the reward items are shown.
        player.Run("wait 1.5");
        Assert.False(Play.Active(Popup + "BoxAniParent"));
        Assert.True(Play.Active(Popup + "RewardParent/RewardContent/RewardItem(Clone)"));
    }

    [Fact]
    public void SignInClaimsTodayOnceThenTheNextDayAndDaySevenClosesTheScreen()
    {
        PlayerSession player = Play.Lobby();
        player.Run("tap Canvas/adapter/sign");
        Assert.True(Play.Active(Sign + "signContent/Day1/SignDay_light"));
        player.Run("tap " + Sign + "BtnParent/btnSign");
        Assert.Equal("20", Play.Text(Popup + "RewardParent/RewardContent/RewardItem(Clone)/TextNum"));
        player.Run(Take);
        // Day 1 gives 20 diamonds on top of the starting 100, so the total is 120.
        Assert.Equal(120, User.diamonds);
        Assert.Equal(1, (int)Play.Saved("sign_info")["day"]);
        // Claimed today: the button is gone, "received" shows, the day is greyed, and the lobby's red dot is off.
        Assert.False(Play.Active(Sign + "BtnParent"));
        Assert.True(Play.Active(Sign + "recevied") && Play.Active(Sign + "signContent/Day1/Black"));
        Assert.False(Play.Active("Canvas/adapter/sign/sign_red"));

        // On a later start after midnight (the claim saved yesterday) day 2 is offered: a hero, by its own button.
        Play.App.appData.signInfo.lastSignTime = DateTime.Now.AddDays(-1).Ticks;
        // The backdated time is saved before quit so that the next Boot reads it.
        new SaveSignCmd(Play.App).Send();
        player.Run("quit");
        player.Boot(Application.persistentDataPath);
        player.Run("tap Canvas/adapter/sign2");
        player.Run("tap " + Sign + "BtnParent/btnSign");
        player.Run(TakeHero);
        Assert.Equal(2, Role(103));

        // Day 7 closes the screen.
        Play.App.appData.signInfo.day = 6;
        Play.App.appData.signInfo.lastSignTime = DateTime.Now.AddDays(-1).Ticks;
        player.Run("tap " + Sign + "btnClose");
        player.Run("tap Canvas/adapter/sign");
        player.Run("tap " + Sign + "BtnParent/btnSign");
        // The screen closes as soon as day 7 is claimed, while its reward popup is still waiting
        // to be taken.
        Assert.False(Play.Active(Ui + "Sign(Clone)"));
        player.Run(Take);
        Assert.Equal(7, (int)Play.Saved("sign_info")["day"]);
    }

    [Fact]
    public void SignInRollsOverAtMidnightOneDayAtATimeAndEndsAfterDaySeven()
    {
        PlayerSession player = Play.Lobby();
        SignInfo sign = Play.App.appData.signInfo;
        // Three cases start from day 2. A claim one minute after today's midnight offers nothing.
        // A claim one minute before midnight offers the next day. A claim nine days ago also
        // offers only day 3, not a skip ahead.
        foreach (var (signed, offered) in new[] { (DateTime.Today.AddMinutes(1), false),
            (DateTime.Today.AddMinutes(-1), true), (DateTime.Today.AddDays(-9), true) })
        {
            sign.day = 2;
            sign.lastSignTime = signed.Ticks;
            player.Run("tap Canvas/adapter/sign");
            Assert.Equal(offered, Play.Active(Sign + "BtnParent"));
            if (offered)
            {
                player.Run("tap " + Sign + "BtnParent/btnSign");
                Assert.Equal(3, sign.day);
                player.Run(Take);
            }
            player.Run("tap " + Sign + "btnClose");
        }
        // Day 7 claimed yesterday: the lobby offers the sign-in no more.
        sign.lastSignTime = DateTime.Today.AddMinutes(-1).Ticks;
        sign.day = 7;
        // Commit delivers the day-7 state to the lobby, which then hides every sign-in entry.
        sign.commit();
        Assert.False(Play.Active("Canvas/adapter/sign") || Play.Active("Canvas/adapter/sign2") || Play.Active("Canvas/adapter/signTips"));
    }

    [Fact]
    public void LevelRewardRowsFollowTheLevelAndAHeroAlreadyOwned()
    {
        PlayerSession player = Play.Lobby();
        User.level = 3;
        // Status 2 marks hero 102, the reward of level 3, as already owned.
        Play.App.appData.roles.Find(r => r.roleId == 102).status = 2;
        player.Run("tap Canvas/adapter/levelReward");
        // The hero of level 3 is owned: both its rewards count as taken.
        Assert.True(Play.Active(Rows + "3/free/btn_nomal/free_finish") && Play.Active(Rows + "3/video/btn_video/vedio_finish"));
        Assert.False(Play.Active(Rows + "3/free/btn_nomal/red_free") || Play.Active(Rows + "3/video/btn_video/red_video"));
        // A reached row shows its red dots, a row above the level its locks.
        Assert.True(Play.Active(Rows + "2/free/btn_nomal/red_free") && Play.Active(Rows + "2/video/btn_video/red_video"));
        Assert.True(Play.Active(Rows + "4/free/btn_nomal/free_unlock"));
        Assert.False(Play.Active(Rows + "4/free/btn_nomal/red_free"));
        // Only the player's own row offers "take all", while a free reward below it is left.
        Assert.True(Play.Active(Rows + "3/getBtnNode"));
        Assert.False(Play.Active(Rows + "2/getBtnNode") || Play.Active(Rows + "4/getBtnNode"));
    }

    [Fact]
    public void LevelRewardsClaimFreeVideoAndAllFreeAndRefuseALockedHero()
    {
        PlayerSession player = Play.Lobby();
        User.level = 4;
        player.Run("tap Canvas/adapter/levelReward");
        LevelRewardData data = Play.App.appData.levelRewardData;

        // A row above the level takes no claim.
        player.Run("tap " + Rows + "5/free/btn_nomal");
        // list is zero-based, so list[4] is the level 5 row; its state stays false and no popup
        // opens.
        Assert.False(data.list[4].state || Play.Active(Popup));

        // Free and video (by ad) of level 1: 20 and 50 diamonds.
        player.Run("tap " + Rows + "1/free/btn_nomal");
        player.Run(Take);
        player.Run("tap " + Rows + "1/video/btn_video");
        player.Run(Take);
        // Starting from 100, the free reward of 20 and the ad reward of 50 give 170.
        Assert.Equal(170, User.diamonds);
        Assert.True(Play.Active(Rows + "1/free/btn_nomal/free_finish") && Play.Active(Rows + "1/video/btn_video/vedio_finish"));

        // Level 3 is a hero: its video reward waits for the free one ("unlock the hero first").
        player.Run("tap " + Rows + "3/video/btn_video");
        Assert.Equal("先解锁英雄", Play.Text("GameApp/UI/tips"));
        Assert.False(Play.Active(Popup));
        player.Run("tap " + Rows + "3/free/btn_nomal");
        Assert.Equal("解锁英雄", Play.Text(Popup + "RewardParent/TitleTxt"));
        player.Run(TakeHero);
        // The free hero reward sets status 1 and the video reward raises it to 2.
        Assert.Equal(1, Role(102));
        player.Run("tap " + Rows + "3/video/btn_video");
        player.Run(TakeHero);
        Assert.Equal(2, Role(102));

        // The player's row offers every free reward left (levels 2 and 4) for one ad.
        long coin = Coin;
        // Levels 1 and 3 are already taken, so take-all collects the free rewards of levels 2 and
        // 4.
        player.Run("tap " + Rows + "4/getBtnNode/btnOneKey");
        Assert.True(Shown(player.Show(), "item_666") >= 1000);
        player.Run(Take);
        Assert.True(Coin >= coin + 1000);
        Assert.False(Play.Active(Rows + "4/getBtnNode"));
        var saved = Play.Saved("level_reward")["list"].Select(r => (bool)r["state"]).ToArray();
        // Saved states for levels 1 to 4 are true and level 5's is false; state2 holds level 1's
        // video claim.
        Assert.Equal(new[] { true, true, true, true, false }, saved.Take(5));
        Assert.True((bool)Play.Saved("level_reward")["list"][0]["state2"]);
    }

    [Fact]
    public void DoublingAllFreeRewardsWithAHeroAmongThemGrantsTheHeroOnceAndTheRestTwice()
    {
        PlayerSession player = Play.Lobby();
        User.level = 4;
        long coin = Coin;
        int diamonds = User.diamonds;
        player.Run("tap Canvas/adapter/levelReward");
        player.Run("tap " + Rows + "4/getBtnNode/btnOneKey");
        // Doubling grants hero 102 once (status 1, not 2) but doubles the rest: 2 × 1500 coins and
        // 2 × 20 diamonds.
        player.Run(Double);
        Assert.Equal(1, Role(102));
        Assert.Equal(coin + 2 * 1500, Coin);
        Assert.Equal(diamonds + 2 * 20, User.diamonds);
        Assert.False(Play.Active(Popup));
    }

    [Fact]
    public void TakingAllFreeRewardsOpensAChestAsManyTimesAsItsRowGives()
    {
        PlayerSession player = Play.Lobby();
        User.level = 4;
        // list[3] is level 4's row; raising its first count to 2 makes the chest open twice. The
        // expectation is 1000 coins plus 500 per chest, and one item per chest.
        Play.App.appData.levelRewardData.list[3].config.LevelRewardNums[0] = 2;
        long coin = Coin;
        int items = Play.App.appData.itemData.items.Count;
        player.Run("tap Canvas/adapter/levelReward");
        player.Run("tap " + Rows + "4/getBtnNode/btnOneKey");
        player.Run(Take);
        Assert.Equal(coin + 1000 + 2 * 500, Coin);
        Assert.Equal(items + 2, Play.App.appData.itemData.items.Count);
    }

    [Fact]
    public void DanRewardsGiveAReachedTierOnceAndRefuseAnUnreachedOne()
    {
        PlayerSession player = Play.Lobby();
        User.Dan = 2;
        player.Run("tap Canvas/adapter/dan");
        // At Dan 2, tier 2 shows its red dot and tier 3 is covered.
        Assert.True(Play.Active(Tiers + "2/BtnReward/Redpoint"));
        Assert.True(Play.Active(Tiers + "3/BtnReward/Cover"));
        Assert.False(Play.Active(Tiers + "11/ProBg"));

        player.Run("tap " + Tiers + "3/BtnReward");
        Assert.False(Play.Active(Popup));
        player.Run("tap " + Tiers + "2/BtnReward");
        player.Run(Take);
        Assert.Equal(140, User.diamonds);
        Assert.InRange(Coin, 3000, 3010);
        Assert.True(Play.Active(Tiers + "2/BtnReward/Finished"));
        player.Run("tap " + Tiers + "2/BtnReward");
        Assert.False(Play.Active(Popup));
        // In the saved "dan_info", only the second entry (tier 2) is marked taken.
        Assert.Equal(new[] { false, true, false }, JArray.Parse(PlayerPrefs.GetString("dan_info")).Take(3).Select(t => (bool)t["state"]));
    }

    [Fact]
    public void TheDialTakesAFreeSpinThenATicketThenAnAdAndStopsOnThePrize()
    {
        PlayerSession player = Play.Lobby();
        player.Run("tap Canvas/adapter/dial");
        Assert.Equal("免费抽奖", Play.Text(Dial + "tryAgainBtn/playTxt"));
        Spin(player);
        // The free spin uses up dialFree and saves "0" as the dial record.
        Assert.Equal(0, User.dialFree);
        Assert.Equal("0", PlayerPrefs.GetString("dial_record"));

        // No free spin: a lottery ticket pays.
        ItemInfo ticket = ItemUtils.CreateItem(Play.App, 20001, 1);
        Play.App.appData.itemData.AddItem(ticket);
        player.Run("tap " + Dial + "closeBtn");
        player.Run("tap Canvas/adapter/dial");
        Assert.Equal("抽奖券x1", Play.Text(Dial + "tryAgainBtn/playTxt"));
        Assert.Equal("剩余:1", Play.Text(Dial + "lottyCount"));
        Spin(player);
        Assert.Equal(0, Play.Count(20001));
        // The used ticket remains in the saved items with count 0 rather than being removed.
        Assert.Equal(0, (int)Play.Saved("item_info")["items"].First(i => (int)i["ID"] == 20001)["count"]);

        // Nothing left: an ad pays, but the very first one is let off.
        Assert.Equal("再来一次", Play.Text(Dial + "tryAgainBtn/playTxt"));
        Assert.True(Play.Active(Dial + "rate"));
        Spin(player);
        // "firstAdDial" is set to 1 by the first ad spin, so the second spin goes through the ad.
        Assert.Equal(1, PlayerPrefs.GetInt("firstAdDial", 0));
        Spin(player);
    }

    // One spin: the pointer turns onto a slot, and 4 s later the popup offers that slot's prize, taken at once.
    static void Spin(PlayerSession player)
    {
        player.Run("tap " + Dial + "tryAgainBtn");
        // The button is disabled while the pointer turns, so no second spin can start.
        Assert.False(EngineLoop.FindPath(Dial + "tryAgainBtn").GetComponent<Button>().enabled);
        player.Run("wait 4");
        float angle = EngineLoop.FindPath(Dial + "dial/rollPointer").transform.localEulerAngles.z;
        // Slots are 60° apart, counted against the pointer's rotation. An angle of 300 gives (360
        // − 300) / 60 = 1, so slot 1; an angle of 0 gives 6 % 6 = 0, so slot 0.
        int slot = (int)Math.Round((360 - angle) / 60) % 6;
        string prize = EngineLoop.FindPath(Dial + "dial/slots[" + slot + "]/itemIcon").GetComponent<Image>().sprite.name;
        // A chest prize is shown on BoxIcon during its opening, other prizes on ImgIcon.
        string shown = Play.Active(Popup + "BoxAniParent") ? "BoxIcon [image " + prize + "]" : "ImgIcon [image " + prize + "]";
        Assert.Contains(shown, player.Show());
        // The wait lets any chest animation end before the prize is taken.
        player.Run("wait 1.5");
        player.Run(Take);
        Assert.False(Play.Active(Popup));
    }

    // Starts the quit game again as if it had been left two hours ago: the path of the offline earnings popup.
    static string BackTwoHoursLater(PlayerSession player)
    {
        JObject saved = Play.Saved("user_info");
        // The saved lastOfflineTime is moved two hours back and written before Boot, so the new
        // start finds two hours away.
        saved["lastOfflineTime"] = DateTime.Now.AddHours(-2).Ticks;
        PlayerPrefs.SetString("user_info", saved.ToString());
        PlayerPrefs.Save();
        player.Boot(Application.persistentDataPath);
        return Ui + "OfflineEarings(Clone)/";
    }

    [Fact]
    public void OfflineEarningsPayAtTheRunningMultiplierByAdOrOnce()
    {
        PlayerSession player = Play.Lobby();
        player.Run("quit");
        foreach (bool byAd in new[] { true, false })
        {
            string popup = BackTwoHoursLater(player);
            long offline = (long)User.offLineCoin, coin = Coin;
            // Two hours away yield 1020 coins and 6 diamonds; the multiplier is read from the name
            // of its sprite, here 5.
            Assert.Equal(1020, offline);
            Assert.Equal("6", Play.Text(popup + "DiamondItem/DiamondTxt"));
            int times = int.Parse(EngineLoop.FindPath(popup + "effect/Time").GetComponent<Image>().sprite.name);
            Assert.Equal(5, times);
            player.Run(byAd ? "tap " + popup + "BtnDouble" : "tap " + popup + "BtnNormal");
            // By ad the coins are multiplied by the shown multiplier; the normal button pays them
            // once.
            int by = byAd ? times : 1;
            Assert.InRange(Coin - coin - offline * by, 0, 10);
            Assert.False(Play.Active(popup));
            Assert.Equal(0, (long)User.offLineCoin);
            player.Run("quit");
            Assert.Equal(User.diamonds, (int)Play.Saved("user_info")["diamonds"]);
        }
        // 100 starting diamonds, plus 6 × 5 from the ad round, plus 6 from the normal round, gives
        // 136.
        Assert.Equal(100 + 6 * 5 + 6, User.diamonds);
    }

    [Fact]
    public void OfflineEarningsCountDownAgainWhenTheAdIsNotGiven()
    {
        PlayerSession player = Play.Lobby();
        player.Run("quit");
        string popup = BackTwoHoursLater(player);
        AdInfo ad = Play.App.adSystem.adConfigInfo;
        // With the ad not shown and its callback false, the double button pays nothing; 8 s later
        // the multiplier sprite reads 2, and the normal button still pays and clears the earnings.
        ad.IsShowPlayRewardedVideoAd = false;
        ad.IsCallBackTrue = false;
        player.Run("tap " + popup + "BtnDouble");
        player.Run("wait 8");
        Assert.Equal("2", EngineLoop.FindPath(popup + "effect/Time").GetComponent<Image>().sprite.name);
        Assert.Equal("ok", player.Run("tap " + popup + "BtnNormal"));
        Assert.Equal(0, (long)User.offLineCoin);
    }

    [Fact]
    public void CoinsAndDiamondsComeByAdFromTheLobbyAndTheCurrencyBar()
    {
        PlayerSession player = Play.Lobby();
        long coin = Coin;
        player.Run("tap Canvas/adapter/addCoin");
        long offered = long.Parse(Play.Text(Ui + "BuyCoin(Clone)/TextNum"));
        // With integer division this is 22186 / 100 = 221 coins.
        Assert.Equal((107 * 99 * 2 + 1000) / 100, offered);
        player.Run("tap " + Ui + "BuyCoin(Clone)/BtnDouble");
        Assert.InRange(Coin - coin - offered, 0, 10);
        Assert.False(Play.Active(Ui + "BuyCoin(Clone)"));
        Assert.Equal(User.coin, Play.Saved("user_info")["coin"].ToString());

        player.Run("tap Canvas/adapter/dial");
        player.Run("tap " + Dial + "currenctMediator/addDiamond");
        Assert.Equal("50", Play.Text(Ui + "BuyDiamond(Clone)/TextNum"));
        player.Run("tap " + Ui + "BuyDiamond(Clone)/btnClose");
        // Closing the diamond popup without the ad leaves diamonds at the starting 100.
        Assert.Equal(100, User.diamonds);
        player.Run("tap " + Dial + "currenctMediator/addDiamond");
        player.Run("tap " + Ui + "BuyDiamond(Clone)/BtnDouble");
        // The ad adds the offered 50, and the dial's currency bar and the saved user both show
        // 150.
        Assert.Equal("150", Play.Text(Dial + "currenctMediator/diamondTxt"));
        Assert.Equal(150, (int)Play.Saved("user_info")["diamonds"]);
    }
}
