/*
 * Plays the tutorial end to end through a PlayerSession, which runs text commands (tap, drag,
 * toggle, type, wait, quit) against the booted scene. After each batch it reads the guide
 * overlay's visible steps, along with the guide progress saved in PlayerPrefs. A second test skips
 * the guide from its first step. Both tests reboot from the persistent data path to check that the
 * next start lands in the lobby. The last test sets the static Config.openGm, uses the GM panel's
 * grant, career and kill buttons, and clears the flag in finally.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// The tutorial (guide steps from the guide battle through the lobby to the shop, and its skip) and the GM panel.
public class GuideAndGmPanelTests
{
    const string Ui = "GameApp/UI/uiLayer/";
    const string Board = Ui + "WeaponCompoundView(Clone)/Adapter/";
    const string Heroes = Ui + "RoleAndEquipView(Clone)/adapter/";
    const string Guide = "GameApp/UI/topLayer/GuideMediator(Clone)";
    const string Gm = "GameApp/UI/topLayer/GMView(Clone)/";

    // The guide overlay's steps the player sees now ("" none; null: no overlay at all).
    static string Steps()
    {
        GameObject guide = EngineLoop.FindPath(Guide);
        if (guide == null)
        {
            return null;
        }
        List<string> shown = new List<string>();
        // Only direct children of the overlay count, in sibling order, so two visible steps would
        // read as "Step4,Step5".
        for (int i = 0; i < guide.transform.childCount; i++)
        {
            GameObject step = guide.transform.GetChild(i).gameObject;
            if (step.activeSelf)
            {
                shown.Add(step.name);
            }
        }
        return string.Join(",", shown);
    }

    static GuideData SavedGuide()
    {
        // Reads the saved copy rather than the in-memory guide, so the asserts check what a
        // restart would load.
        return JsonConvert.DeserializeObject<GuideData>(PlayerPrefs.GetString("Guide"));
    }

    static string Do(PlayerSession player, params string[] commands)
    {
        // Any answer not starting with "ok" fails the test at that command. The overlay is read
        // only once, after the last command of the batch.
        foreach (string command in commands)
        {
            string answer = player.Run(command);
            Assert.StartsWith("ok", answer);
        }
        return Steps();
    }

    [Fact]
    public void ANewPlayersGuideShowsEachStepAsThePlayerDoesWhatTheLastOneAsked()
    {
        // No save is given, so the new player starts in the guide battle at its first step.
        PlayerSession player = Play.Boot();
        Assert.Equal("Step1", Steps());
        Assert.Equal("Step2", Do(player, "drag Canvas/Joystick Canvas/Joystick/right", "wait 3"));
        // While the second step waits for the skill tap, the joystick does not update; the tap
        // gives control back.
        Assert.False(EngineLoop.FindPath("Canvas/Joystick").GetComponent<JoystickMediator>().isCanUpdate);
        Assert.Equal("", Do(player, "tap Canvas/skillBtns[1]"));
        Assert.True(EngineLoop.FindPath("Canvas/Joystick").GetComponent<JoystickMediator>().isCanUpdate);

        // The guide battle's result ends the battle steps; the lobby asks for a weapon, then a merge.
        Assert.Equal("Step4", Do(player, "wait 120", "tap Canvas/BattleResultView/BtnNormalContent/BtnContinue", "wait 5"));
        // closeIndex is the saved progress: 3 after the guide battle, 11 after the second battle,
        // 20 after the shop buy.
        Assert.Equal(3, SavedGuide().closeIndex);
        Play.FixRolls();
        Assert.Equal("Step5", Do(player, "tap " + Board + "buyBtn"));
        Assert.Equal("Step6", Do(player, "drag " + Board + "grid/slots[0] " + Board + "grid/slots[1]", "wait 3",
            "tap " + Ui + "NewWeaponReward(Clone)/btnContinue", "wait 2"));
        // Heroes: open, pick a hero, the equipment tab, equip, close.
        Assert.Equal("Step7", Do(player, "tap Canvas/adapter/hero"));
        Assert.Equal("Step8", Do(player, "tap " + Heroes + "roleMediator/scrollRect/unlockShipContent/roleItemView(Clone)/Btn"));
        Assert.Equal("Step9", Do(player, "toggle " + Heroes + "tabs/equipToggle"));
        Assert.Equal("", Do(player, "tap " + Heroes + "equipMediator/equips[0]/btnEquip"));
        Assert.Equal("Step10", Do(player, "tap " + Heroes + "btnClose"));
        // The battle: start, the prepare screen, a battle, then the shop's step.
        Assert.Equal("Step11", Do(player, "tap Canvas/adapter/startGame"));
        // The overlay read is ignored here; the check after it uses the saved progress instead.
        Do(player, "tap " + Ui + "BattlePrepare(Clone)/skillBtns[0]", "wait 180");
        Assert.Equal(11, SavedGuide().closeIndex);
        Assert.Equal("Step20", Do(player, "tap Canvas/BattleResultView/BtnNormalContent/BtnContinue", "wait 5", "tap Canvas/adapter/shop"));
        Assert.Equal("", Do(player, "tap " + Ui + "TreasureShopUI(Clone)/adapter/ItemPanel/ShopPrefab(Clone)/BtnBuy"));
        Assert.Equal(20, SavedGuide().closeIndex);

        player.Run("quit");
        // Rebooting on the same persistent data path loads the saved guide, so no overlay appears
        // and the lobby's start button exists.
        player.Boot(Application.persistentDataPath);
        Assert.Null(Steps());
        Assert.NotNull(EngineLoop.FindPath("Canvas/adapter/startGame"));
    }

    [Fact]
    public void TheSkipButtonEndsTheGuideAndSavesItSoTheNextStartGoesToTheLobby()
    {
        PlayerSession player = Play.Boot();
        Assert.Equal("Step1", Steps());
        Assert.Equal("", Do(player, "tap " + Guide + "/Step1/jump"));
        Assert.Equal(20, SavedGuide().guideIndex);
        Assert.Equal(20, SavedGuide().closeIndex);
        Assert.False(Play.App.appData.guideData.isStopUpdate);

        player.Run("quit");
        player.Boot(Application.persistentDataPath);
        Assert.Null(Steps());
        Assert.NotNull(EngineLoop.FindPath("Canvas/adapter/startGame"));
        // No joystick means the guide battle was never entered.
        Assert.Null(EngineLoop.FindPath("Canvas/Joystick"));
    }

    [Fact]
    public void WithOpenGmThePanelGrantsInTheLobbyAndKillsAllForAWinInBattle()
    {
        // openGm is static, so the finally block below restores it for the tests that follow.
        Config.openGm = true;
        try
        {
            PlayerSession player = Play.Lobby();
            Assert.Equal("100", Play.Text("Canvas/adapter/diamondTxt"));
            // An item: "id,level,quality,count" (20001, the dial ticket), added to the bag and saved.
            Do(player, "tap " + Gm + "BtnGM", "tap " + Gm + "panel/BtnDiamond", "type " + Gm + "panel/inputEquip 20001,0,0,5",
                "tap " + Gm + "panel/BtnEquip");
            // One diamond tap adds 1000, so 100 becomes 1100.
            Assert.Equal("1100", Play.Text("Canvas/adapter/diamondTxt"));
            Assert.Equal(5, Play.Count(20001));
            Assert.Contains("\"ID\":20001,\"count\":5", PlayerPrefs.GetString("item_info"));

            // The AI-career button steps through the careers from a new start's career (the enum's default).
            GMConfig.AI_Career = default(CareerType);
            Assert.Equal(new[] { "AI-战士", "AI-法师", "AI-弓手" }, new[] { 1, 2, 3 }.Select(tap =>
            {
                player.Run("tap " + Gm + "panel/BtnAICareer");
                return Play.Text(Gm + "panel/BtnAICareer/Career");
            }));

            // All heroes and all skins owned (so no trial is offered before the battle); the skins are saved.
            Do(player, "tap " + Gm + "panel/BtnRole", "tap " + Gm + "panel/BtnWeaponSkin");
            Assert.All(Play.App.appData.roles, role => Assert.Equal(2, role.status));
            string skins = PlayerPrefs.GetString("WeaponSkin");
            // The skin save is indented JSON, hence the space after each colon. Every skin must be
            // at state 1 and none at 0.
            Assert.Contains("\"state\": 1", skins);
            Assert.DoesNotContain("\"state\": 0", skins);

            Do(player, "tap Canvas/adapter/startGame", "tap " + Ui + "BattlePrepare(Clone)/skillBtns[0]", "wait 8",
                "tap " + Gm + "BtnGM", "tap " + Gm + "panel/BtnKill", "wait 6");
            string shown = player.Show();
            Assert.Contains("ImgWin [image battle_victory]", shown);
            Assert.Contains("IconRanking [image no1]", shown);
        }
        finally
        {
            Config.openGm = false;
        }
    }
}
