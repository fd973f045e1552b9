/*
 * Boots a fresh session into the lobby and checks the rendered screen text and the player's hero.
 * It then quits and reboots from the persistent data path, checking that saved values survive a
 * restart and that dialFree is reset from config only once lastLoginTime falls on an earlier day.
 */
using System;
using Xunit;

public class StartTests
{
    [Fact]
    public void ANewPlayerReachesTheLobbyWithAHeroHoldingAWeapon()
    {
        PlayerSession player = Play.Lobby();
        string screen = player.Show();

        // Each check matches a fragment of the form name "value", so it depends on the exact label
        // names and the display format.
        Assert.Contains("lvTxt \"1\"", screen);
        Assert.Contains("coinTxt \"1K\"", screen);
        Assert.Contains("diamondTxt \"100\"", screen);
        UserInfo user = Play.App.appData.userInfo;
        RoleInfo hero = Play.App.appData.roles.Find(r => r.roleId == user.roldId);
        Assert.Equal(3, hero.status);
        Assert.NotNull(hero.equipInfos[0].itemInfo);
    }

    [Fact]
    public void ASecondStartReadsTheSaveAndResetsTheDayOnlyOnANewDay()
    {
        PlayerSession player = Play.Lobby();
        UserInfo user = Play.App.appData.userInfo;
        // These values are moved away from their start values so that a reboot which ignored the
        // save would be caught.
        user.diamonds = 7;
        user.dialFree = 0;
        // Quitting comes before each Boot so that the changed values are in the save that Boot
        // reads back.
        player.Run("quit");
        string dir = UnityEngine.Application.persistentDataPath;

        player.Boot(dir);
        user = Play.App.appData.userInfo;
        Assert.Equal(7, user.diamonds);
        Assert.Equal(0, user.dialFree);

        // A login time one day back makes the next boot see a new day. Diamonds must stay at 7,
        // while dialFree takes its configured value.
        user.lastLoginTime = DateTime.Now.AddDays(-1).Ticks;
        player.Run("quit");
        player.Boot(dir);
        Assert.Equal(7, Play.App.appData.userInfo.diamonds);
        Assert.Equal(Play.App.configData.gameConfig[37].Value, Play.App.appData.userInfo.dialFree);
    }
}
