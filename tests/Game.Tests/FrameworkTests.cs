/*
 * Boots the built game through EngineLoop and checks the framework as the player reaches it. It
 * covers stage changes with their transition and mediator teardown, the one-second tick, request
 * timeouts that raise the retry alert, save round trips and config loading. Each test calls Boot,
 * which resets the loop, points content and saves at a per-instance temp folder, seeds a finished
 * guide and runs three seconds. Tests then drive frames with Step or RunSeconds and look up scene
 * objects by path. Dispose resets the loop again and deletes the temp folder, so no save carries
 * into the next test.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The app framework as the game drives it (stage/system/mediator lifecycle, update loop, saves, config).
public class FrameworkTests : IDisposable
{
    /// <summary>
    /// Folder of the built game assembly. Boot uses it as the default content root, and the config
    /// test reads the raw JSON tables from it.
    /// </summary>
    private static readonly string Built = Path.GetDirectoryName(typeof(GameApp).Assembly.Location);

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own save and content
    /// folder.
    /// </summary>
    private readonly string temp = Path.Combine(Path.GetTempPath(), "ft-" + Guid.NewGuid().ToString("N"));

    // Boots the game as the player does, on a save whose guide is done (so it starts in the lobby, not the guide battle).
    private GameApp Boot(string content = null)
    {
        Play.StopLeftStage();
        EngineLoop.Reset();
        EngineLoop.ContentRoot = content ?? Built;
        EngineLoop.SaveDirectory = Path.Combine(temp, "save");
        // The guide is written only when absent, so a second Boot in the same test keeps the guide
        // the first run saved.
        if (!PlayerPrefs.HasKey("Guide"))
        {
            GuideData guide = new GuideData();
            guide.jumpToStep(20);
            PlayerPrefs.SetString("Guide", JsonConvert.SerializeObject(guide));
        }
        EngineLoop.Boot(typeof(GameApp).Assembly);
        // Three seconds of game time let the lobby scene load, so the GameApp and its lobby views
        // exist before this returns.
        EngineLoop.RunSeconds(3);
        return EngineLoop.FindPath("GameApp").GetComponent<GameApp>();
    }

    private static GameObject UI(string path)
    {
        return EngineLoop.FindPath("GameApp/UI/" + path);
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(temp))
        {
            Directory.Delete(temp, true);
        }
    }

    [Fact]
    public void StagesSystemsAndMediatorsStartAndStopInTheirOrder()
    {
        GameApp app = Boot();
        Assert.IsType<LobbyStage>(app.Stage);
        GameObject oldBoard = UI("uiLayer/WeaponCompoundView(Clone)");
        Assert.NotNull(oldBoard);

        // Back from a lost battle: the old lobby's mediators stop; the new lobby starts only once its scene has loaded.
        app.transitionSystem.Show(0);
        app.RunWithStage(new LobbyStage(), new LobbyStageData { isBattleFailed = true });
        Assert.True(UI("transition").activeSelf);
        EngineLoop.Step();
        // Unity's overloaded == reports a destroyed object as null while the C# reference stays
        // set, so Assert.Null would miss the teardown. One Step is enough for the destroy to
        // complete.
        Assert.True(oldBoard == null);
        EngineLoop.RunSeconds(3);
        Assert.False(UI("transition").activeSelf);
        Assert.NotNull(app.Stage.GetBean<LobbySystem>());
        GameObject supportBox = UI("uiLayer/SupportBoxView(Clone)");
        Assert.NotNull(supportBox);

        // The box's ad click adds the reward system, which starts at once, and removes the box's system with its view.
        Assert.True(PointerInput.Tap(supportBox.transform.Find("BtnNormal").gameObject));
        GameObject reward = UI("topLayer/RewardUI(Clone)");
        Assert.True(reward.transform.Find("BoxAniParent").gameObject.activeSelf);
        Assert.False(reward.transform.Find("RewardParent").gameObject.activeSelf);
        // The system is removed at once, but its view is only gone after the next frame.
        Assert.Null(app.Stage.GetBean<SupportBoxSystem>());
        EngineLoop.Step();
        Assert.True(supportBox == null);
    }

    [Fact]
    public void SecondUpdateTicksOnceASecondOfGameTime()
    {
        // RefreshWeaponIncomeCmd, which GameApp registers, counts the seconds of every merge slot in secondUpdate.
        GameApp app = Boot();
        SlotInfo empty = app.appData.mergeData.slots.First(slot => slot.propItemInfo == null);
        int before = empty.time;
        EngineLoop.RunSeconds(10);
        // Ten seconds should give ten ticks; the range allows one tick either way, depending on
        // where the run starts and ends within a second.
        Assert.InRange(empty.time - before, 9, 11);
    }

    class RetryCmd : MsgCmd
    {
        public RetryCmd(GameApp app) : base(app)
        {
            CanRetry = true;
        }

        public override RSG.IPromise<object> Send(params object[] args)
        {
            // The test uses only the base class's PostRequest and GetRequest coroutines; it never
            // calls Send.
            return null;
        }
    }

    [Fact]
    public void APostAndAGetThatGetNoAnswerTimeOutInSecondsIntoTheRetryAlert()
    {
        GameApp app = Boot();
        // Port 0 lets the OS pick a free port. The listener never accepts or answers, so both
        // requests hang until they time out.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            string url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
            app.StartCoroutine(new RetryCmd(app).PostRequest(url, "{}", null));
            app.StartCoroutine(new RetryCmd(app).GetRequest(url, null));
            Stopwatch clock = Stopwatch.StartNew();
            // Real time must pass between frames because the timeout is counted in seconds. The
            // 30-second cap stops a stuck run from waiting forever.
            while (!UI("alert").activeSelf && clock.Elapsed.TotalSeconds < 30)
            {
                Thread.Sleep(100);
                EngineLoop.Step();
            }
            Assert.Equal("网络好像有点问题，请重试", UI("alert/content").GetComponent<UnityEngine.UI.Text>().text);
            // Both timed out together: the second alert follows the first one's retry.
            Thread.Sleep(2000);
            EngineLoop.Step();
            // The yes tap retries the first request, and the alert is active again at once, this
            // time for the second request.
            Assert.True(PointerInput.Tap(UI("alert/yesBtn")));
            Assert.True(UI("alert").activeSelf);
        }
        finally
        {
            silent.Stop();
        }
    }

    [Fact]
    public void UserItemsAndRolesComeBackFromTheSaveWithEquipmentRelinked()
    {
        GameApp app = Boot();
        ItemInfo helm = ItemUtils.CreateItem(app, 11001, 1, 2, 3);
        SkillUtils.InitItemSkills(app, helm);
        AttributeUtils.RefreshSingleAttribute(helm);
        app.appData.itemData.AddItem(helm);
        RoleInfo hero = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        new EquipOnCmd(app).Send(helm, hero.roleId);
        app.appData.userInfo.diamonds = 77;
        new SaveUserInfoCmd(app).Send();
        // Snapshots are taken before Quit. After the second Boot reads the same save folder, the
        // loaded data must serialize to exactly this JSON.
        string items = JsonConvert.SerializeObject(app.appData.itemData);
        string roles = JsonConvert.SerializeObject(app.appData.roles);
        int[] fights = app.appData.roles.Select(r => r.fight).ToArray();
        int helmFight = helm.fight;
        EngineLoop.Quit();

        GameApp next = Boot();
        Assert.Equal(77, next.appData.userInfo.diamonds);
        Assert.Equal(app.appData.userInfo.nick, next.appData.userInfo.nick);
        Assert.Equal(items, JsonConvert.SerializeObject(next.appData.itemData));
        Assert.Equal(roles, JsonConvert.SerializeObject(next.appData.roles));
        Assert.Equal(fights, next.appData.roles.Select(r => r.fight).ToArray());
        // Loading relinks each item to the shared config row itself, not to a copy.
        Assert.All(next.appData.itemData.items, item => Assert.Same(next.configData.itemConfig[item.ID], item.config));
        foreach (EquipInfo equip in next.appData.roles.SelectMany(r => r.equipInfos).Where(e => e.unique != null))
        {
            // Each worn item must be the very bag instance with its unique id, so a change to one
            // shows in the other.
            Assert.Same(next.appData.itemData.items.Single(item => item.unique == equip.unique), equip.itemInfo);
        }
        ItemInfo helmBack = next.appData.roles.Find(r => r.roleId == hero.roleId).GetMaxFightByType(EquipType.Helm).itemInfo;
        Assert.Equal(helmFight, helmBack.fight);
    }

    [Fact]
    public void ConfigFillsEveryTableAndAMissingTableRejectsTheLoad()
    {
        GameApp app = Boot();
        ConfigData config = app.configData;
        // Every table but the language one (no job reads it; it has no rows).
        foreach (var field in typeof(ConfigData).GetFields().Where(f => f.Name != "languageConfigs"))
        {
            Assert.True(((System.Collections.ICollection)field.GetValue(config)).Count > 0, field.Name);
        }
        Func<string, int> rows = table => JArray.Parse(File.ReadAllText(Path.Combine(Built, "Resources/Config", table + ".json"))).Count;
        // Box rows are grouped by box id. The group sizes must add up to the table's row count,
        // which proves grouping drops no row.
        Assert.Equal(rows("BoxConfig"), config.boxByBoxIdConfigs.Values.Sum(group => group.Count));
        Assert.Equal(rows("BossAIConfig"), config.bossAiConfigs.Count);
        Assert.Equal(rows("AIConfig"), config.aiConfigs.Count);

        string content = Path.Combine(temp, "content");
        // Copies all of Resources, plus the top level of Scenes, into a temp content root, so one
        // table can be deleted without touching the build.
        foreach (string file in Directory.GetFiles(Path.Combine(Built, "Resources"), "*", SearchOption.AllDirectories)
            .Concat(Directory.GetFiles(Path.Combine(Built, "Scenes"))))
        {
            string copy = Path.Combine(content, Path.GetRelativePath(Built, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        File.Delete(Path.Combine(content, "Resources/Config/TipsConfig.json"));
        app = Boot(content);
        Exception error = null;
        // The rejected promise's exception is caught into error. Its message must name the missing
        // table, and because the load was rejected, no stage has started.
        new GetConfigCmd(app).Send().Catch(e => error = e);
        Assert.Contains("TipsConfig", error.Message);
        Assert.Null(app.Stage);
    }
}
