/*
 * Drives the lobby's gift popups and settings page through a PlayerSession, which takes text
 * commands such as tap, toggle, wait and quit. The static Play helpers read scene objects, texts
 * and the live app data. Most tests check both the live state and what quit writes to PlayerPrefs.
 * Several tests then Boot again from the persistent data path to see the saved state come back.
 * The last test changes Config.channelPlatform and Console.Error, which are global, and restores
 * both in its finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Lobby gifts and settings: the newbie pack, the boss ticket, the consolation box, the flying box, the settings page.
public class LobbyGiftsAndSettingsTests
{
    /// <summary>
    /// Path prefix of the screens opened over the lobby; the reward popup sits on the top layer
    /// instead, so TakeReward spells out its own full path.
    /// </summary>
    const string Ui = "GameApp/UI/uiLayer/";
    /// <summary>
    /// Command that takes the reward popup's offer with its plain button.
    /// </summary>
    const string TakeReward = "tap GameApp/UI/topLayer/RewardUI(Clone)/RewardParent/thirdContent/txtBtn";

    /// <summary>
    /// Reads the user as quit last saved it under "user_info", so the tests can compare it with the
    /// live UserInfo.
    /// </summary>
    static UserInfo SavedUser()
    {
        return JsonConvert.DeserializeObject<UserInfo>(PlayerPrefs.GetString("user_info"));
    }

    [Fact]
    public void TheNewbiePackGivesOnePackADayThroughAnAdForSevenDays()
    {
        PlayerSession player = Play.Lobby();
        // Counted before the pack so the later check can show that one pack adds exactly two
        // entries to the item list.
        int equips = Play.App.appData.itemData.items.Count;
        Assert.Equal("ok", player.Run("tap Canvas/adapter/newbie"));
        Assert.Equal("新手装备礼包1", Play.Text(Ui + "NewbieEquipView(Clone)/Title"));
        player.Run("tap " + Ui + "NewbieEquipView(Clone)/BtnNormal");
        Assert.Contains("ImgIcon [image item_11001]", player.Show());
        player.Run(TakeReward);

        Assert.Equal(equips + 2, Play.App.appData.itemData.items.Count);
        Assert.False(Play.Active("Canvas/adapter/newbie"));
        Assert.False(Play.Active("GameApp/UI/topLayer/RewardUI(Clone)"));
        player.Run("quit");
        // The saved newbieEquipTime counts the packs taken, so it is 1 after the first one.
        Assert.Equal(1, SavedUser().newbieEquipTime);

        // The next day the last (7th) pack is offered; after it the button stays hidden, even on a new day.
        string dir = Application.persistentDataPath;
        player.Boot(dir);
        // Six packs taken and a last take dated yesterday are saved by quit, so the next Boot
        // treats today as a new day and offers pack 7.
        Play.App.appData.userInfo.newbieEquipTime = 6;
        Play.App.appData.userInfo.lastNewbieEquipTime = DateTime.Now.AddDays(-1).Ticks;
        player.Run("quit");
        player.Boot(dir);
        Assert.True(Play.Active("Canvas/adapter/newbie"));
        player.Run("tap Canvas/adapter/newbie");
        Assert.Equal("新手装备礼包7", Play.Text(Ui + "NewbieEquipView(Clone)/Title"));
        player.Run("tap " + Ui + "NewbieEquipView(Clone)/BtnNormal");
        player.Run(TakeReward);
        // The last take is moved back a day again, so the hidden button after the next Boot comes
        // from the limit of seven, not from the same-day rule.
        Play.App.appData.userInfo.lastNewbieEquipTime = DateTime.Now.AddDays(-1).Ticks;
        player.Run("quit");
        player.Boot(dir);
        Assert.Equal(7, Play.App.appData.userInfo.newbieEquipTime);
        Assert.False(Play.Active("Canvas/adapter/newbie"));
    }

    [Fact]
    public void WithoutAFreeBossEntryOrATicketAnAdGivesOneTicketOnceADay()
    {
        string today = DateTime.Now.Ticks.ToString();
        // Starting with the guide done and "boss_ticket_time" set to today leaves the ticket
        // counter at 0, so tapping the boss entry opens the ad popup.
        PlayerSession player = Play.Boot(new Dictionary<string, object> { { "Guide", Play.GuideDone }, { "boss_ticket_time", today } });
        Assert.Equal("剩余门票:0", Play.Text("Canvas/adapter/startBossGame/BossTick"));
        player.Run("tap Canvas/adapter/startBossGame");
        player.Run("tap " + Ui + "BossTicketView(Clone)/BtnNormal");
        Assert.Contains("ImgIcon [image item_20006]", player.Show());
        player.Run(TakeReward);

        Assert.Equal(1, Play.Count(20006));
        // After the ad the counter reads 1, matching the one ticket item 20006 now held.
        Assert.Equal("剩余月饼:1", Play.Text("Canvas/adapter/startBossGame/BossTick"));
        Assert.False(Play.Active(Ui + "BossTicketView(Clone)"));
        player.Run("quit");
        // Quit records the day the ad ticket was given under "boss_ticket", as tick ticks of that
        // moment.
        Assert.True(Utils.SameDay(DateTime.Now, new DateTime(long.Parse(PlayerPrefs.GetString("boss_ticket")))));
        // The ticket is also saved as an item stack with count 1.
        Assert.Contains("\"ID\":20006,\"count\":1", PlayerPrefs.GetString("item_info"));

        // Offered already today and no ticket left: the code's tip, no popup.
        player = Play.Boot(new Dictionary<string, object> { { "Guide", Play.GuideDone }, { "boss_ticket_time", today }, { "boss_ticket", today } });
        player.Run("tap Canvas/adapter/startBossGame");
        Assert.Equal("进行对战或大转盘获得挑战券", Play.Text("GameApp/UI/tips"));
        Assert.False(Play.Active(Ui + "BossTicketView(Clone)"));
    }

    [Fact]
    public void AfterALostBattleTheLobbyOffersAConsolationBoxForAnAd()
    {
        PlayerSession player = Play.Lobby();
        Assert.False(Play.Active(Ui + "SupportBoxView(Clone)"));

        // What the battle result does when the battle is lost.
        Play.App.RunWithStage(new LobbyStage(), new LobbyStageData { isBattleFailed = true });
        // The wait gives the lobby time to bring up the box popup before its button is tapped.
        player.Run("wait 3");
        player.Run("tap " + Ui + "SupportBoxView(Clone)/BtnNormal");
        Assert.Contains("BoxIcon [image 1003]", player.Show());
        // The extra wait lets the box opening run; exactly one "500" coin entry in the dump shows
        // that it did not open twice.
        player.Run("wait 2");
        // the box opens once: the coins are shown one time
        Assert.Single(Regex.Matches(player.Show(), "TextNum \"500\""));
        // Coin is kept as a string, so it is parsed to a long before the sum is checked.
        string coin = Play.App.appData.userInfo.coin;
        int items = Play.App.appData.itemData.items.Count;
        player.Run(TakeReward);

        Assert.Equal(long.Parse(coin) + 500, long.Parse(Play.App.appData.userInfo.coin));
        Assert.Equal(items + 1, Play.App.appData.itemData.items.Count);
        player.Run("quit");
        // The coins that quit saved must match the live value.
        Assert.Equal(Play.App.appData.userInfo.coin, SavedUser().coin);
    }

    [Fact]
    public void TheFlyingBoxGivesItsRewardForAnAdAndFliesInAgainOnItsTimer()
    {
        PlayerSession player = Play.Lobby();
        const string box = Ui + "FlightBox(Clone)/box";
        const string popup = Ui + "FlightBoxReward(Clone)/";
        Assert.True(Play.Active(box));
        player.Run("tap " + box + "/flightBox/BtnBox");
        Assert.False(Play.Active(box));

        // Item 1011 first: coins scaled by the merge level, and a rare equipment.
        string coins = Play.Text(popup + "GoldItem/rewards[0]/TextNum");
        Assert.True(Play.Active(popup + "DiamondItem/rewards[1]/rare"));
        string coin = Play.App.appData.userInfo.coin;
        int items = Play.App.appData.itemData.items.Count;
        player.Run("tap " + popup + "BtnReceive");
        Assert.Equal(long.Parse(coin) + long.Parse(coins), long.Parse(Play.App.appData.userInfo.coin));
        Assert.Equal(items + 1, Play.App.appData.itemData.items.Count);
        Assert.False(Play.Active(popup + "BtnReceive"));
        // "flight_box_time" counts the boxes taken: 1 here and 2 after the second tap, where no
        // rare equipment is shown.
        Assert.Equal(1, PlayerPrefs.GetInt("flight_box_time", 0));
        Assert.Equal(Play.App.appData.userInfo.coin, SavedUser().coin);

        // Back after its minute; it flies off at the end of its clip and comes again a minute later.
        player.Run("wait 65");
        Assert.True(Play.Active(box));
        player.Run("wait 11");
        Assert.False(Play.Active(box));
        player.Run("wait 61");
        Assert.True(Play.Active(box));
        player.Run("tap " + box + "/flightBox/BtnBox");
        Assert.False(Play.Active(popup + "DiamondItem/rewards[1]/rare"));
        Assert.Equal(2, PlayerPrefs.GetInt("flight_box_time", 0));
    }

    [Fact]
    public void AHeroThatTheFlyingBoxRollsIsGivenForTheAd()
    {
        PlayerSession player = Play.Lobby();
        const string popup = Ui + "FlightBoxReward(Clone)/";
        // Box 5's config is replaced with a single entry of weight 1 for hero 102, so the roll can
        // only give that hero; the test depends on the flying box drawing from box 5.
        Play.App.configData.boxByBoxIdConfigs[5] = new List<BoxConfig> { new BoxConfig { BoxID = 5, LevelRange = new List<int>(), ItemId = 102, ItemNum = 1, Weight = 1 } };
        player.Run("tap " + Ui + "FlightBox(Clone)/box/flightBox/BtnBox");
        // The popup background uses the hero's icon from roleConfig.
        Assert.Contains("ImgBg [image " + Play.App.configData.roleConfig[102].Icon, player.Show());
        player.Run("tap " + popup + "BtnReceive");
        // The hero reaches status 2 both live and in the saved "role_info" list.
        Assert.Equal(2, Play.App.appData.roles.Find(r => r.roleId == 102).status);
        Assert.Equal(2, JsonConvert.DeserializeObject<List<RoleInfo>>(PlayerPrefs.GetString("role_info")).Find(r => r.roleId == 102).status);
    }

    [Fact]
    public void MusicAndSoundTogglesTakeEffectAndAreKept()
    {
        PlayerSession player = Play.Lobby();
        const string page = Ui + "Setting(Clone)/";
        player.Run("tap Canvas/adapter/setting");
        // On the default channel the privacy and service buttons are hidden.
        Assert.False(Play.Active(page + "btnPrivacy"));
        Assert.False(Play.Active(page + "btnService"));
        // Toggle replies with the new state, so "ok: off" means the switch is now off.
        Assert.Equal("ok: off", player.Run("toggle " + page + "Music"));
        Assert.Equal("ok: off", player.Run("toggle " + page + "Sound"));
        // The icons follow the switches: MusicClose is shown and SoundOpen is hidden.
        Assert.True(Play.Active(page + "Music/MusicClose"));
        Assert.False(Play.Active(page + "Sound/SoundOpen"));
        Assert.False(Play.App.audioSystem.MusicOn);
        Assert.False(Play.App.audioSystem.SoundOn);
        player.Run("tap " + page + "btnClose");
        Assert.False(Play.Active(Ui + "Setting(Clone)"));
        player.Run("quit");
        // Quit saves music off as 0 under "Music"; the default of 1 here would only be read if the
        // key were missing.
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));

        // After the restart the Music toggle is still off and the Sound icon still shows closed,
        // so both were read back from the saved prefs.
        player.Boot(Application.persistentDataPath);
        player.Run("tap Canvas/adapter/setting");
        Assert.Contains("Music [toggle off]", player.Show());
        Assert.True(Play.Active(page + "Sound/SoundClose"));
        Assert.Equal("ok: on", player.Run("toggle " + page + "Music"));
        Assert.True(Play.App.audioSystem.MusicOn);
    }

    [Fact]
    public void OnAChannelWithThemThePrivacyButtonCallsThePlatformAndTheServicePageCopiesTheContact()
    {
        // Both globals are saved first so the finally block can put them back even if an assert
        // fails.
        ChannelPlatform channel = Config.channelPlatform;
        TextWriter log = Console.Error;
        StringWriter calls = new StringWriter();
        try
        {
            Config.channelPlatform = ChannelPlatform.VIVO;
            PlayerSession player = Play.Lobby();
            const string page = Ui + "Setting(Clone)/";
            player.Run("tap Canvas/adapter/setting");
            // Console.Error is captured only around the privacy tap, where the platform call is
            // logged as "native open privacy" followed by the URL.
            Console.SetError(calls);
            player.Run("tap " + page + "btnPrivacy");
            // Restored at once so later output is not captured; the finally block restores it
            // again in case the tap throws.
            Console.SetError(log);
            Assert.Contains("native open privacy " + Play.App.platformSystem.platformInfo.PrivacyURL, calls.ToString());

            player.Run("tap " + page + "btnService");
            string contact = Play.App.platformSystem.platformInfo.Contact;
            Assert.Equal(contact, Play.Text(Ui + "Service(Clone)/TextEmail"));
            player.Run("tap " + Ui + "Service(Clone)/btnCopy");
            // The copy button puts the contact text into platformSystem.clipboardData.
            Assert.Equal(contact, Play.App.platformSystem.clipboardData);
            player.Run("tap " + Ui + "Service(Clone)/btnClose");
            Assert.False(Play.Active(Ui + "Service(Clone)"));
            // Closing the service page returns to the settings page, which is still open.
            Assert.True(Play.Active(Ui + "Setting(Clone)"));
        }
        finally
        {
            Console.SetError(log);
            Config.channelPlatform = channel;
        }
    }
}
