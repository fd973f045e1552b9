using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

// Boots the game as the console player does, on a fresh save folder; the tests then type the player's commands.
public static class Play
{
    // A save whose guide is finished (the tutorial's own test starts without it).
    public const string GuideDone = "{\"guideIndex\":20,\"closeIndex\":20}";

    public static PlayerSession Boot(Dictionary<string, object> prefs = null)
    {
        StopLeftStage();
        // Each boot gets its own save folder, so no save carries over between tests.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // Without prefs the folder holds no save, as for a first start.
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), JsonConvert.SerializeObject(prefs));
        }
        PlayerSession session = new PlayerSession();
        session.Boot(dir);
        // The seed is set after the boot, so the start's own draws do not shift the tests' rolls.
        FixRolls();
        return session;
    }

    // The start refreshes the AI's ladder scores once for each 10 minutes since the ladder began (at most 6 times),
    // and settles the ladder from its settlement hour, each drawing random numbers: so the rolls that the tests
    // expect begin after the start (and after a first start's guide battle) from one fixed seed, at any hour.
    public static void FixRolls()
    {
        UnityEngine.Random.InitState(7);
    }

    // A test's game is not quit as a process is: the pools of battle views are static, and only a stage's stop
    // empties them. So before a new boot, a game left behind by an earlier test stops its stage, as leaving a battle does.
    public static void StopLeftStage()
    {
        GameObject left = GameObject.Find("GameApp");
        // Only a game that still runs a stage has pooled views to release.
        if (left != null && left.GetComponent<GameApp>().Stage != null)
        {
            // Running an empty stage stops the old one and empties the static pools.
            left.GetComponent<GameApp>().RunWithStage(new BaseStage(), null);
        }
    }

    // The lobby of a new player who has finished the guide.
    public static PlayerSession Lobby()
    {
        return Boot(new Dictionary<string, object> { { "Guide", GuideDone } });
    }

    // Whether the object at a player's path ("name#N": the N-th copy so named) is there and active.
    public static bool Active(string path)
    {
        // Find gives null for a missing or inactive object.
        return PlayerSession.Find(path, out _) != null;
    }

    // What the Text at a player's path shows.
    public static string Text(string path)
    {
        // A missing or inactive path throws here instead of returning null.
        return PlayerSession.Find(path, out _).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static GameApp App
    {
        get { return GameObject.Find("GameApp").GetComponent<GameApp>(); }
    }

    public static BattleData Battle
    {
        // Null while the stage is not a battle.
        get { return App.Stage.stageData as BattleData; }
    }

    // How many of an item the bag holds.
    public static int Count(int itemId)
    {
        ItemInfo item = App.appData.itemData.GetItemByConfigId(itemId);
        // An item the bag never held counts as 0.
        return item == null ? 0 : item.count;
    }

    public static JObject Saved(string key)
    {
        return JObject.Parse(PlayerPrefs.GetString(key));
    }

    // A blow through the game's damage settlement.
    public static void Strike(BattleEntity source, BaseEntity target, float value)
    {
        // Damage goes in as a negative value.
        Battle.damageComponent.AddDamage(new DamageInfo { source = source, target = target, value = -value, damageType = DamageType.DAMAGE });
        Battle.damageComponent.ShowDamage();
    }

    // Waits a step at a time, up to the seconds given, until done.
    public static bool WaitFor(PlayerSession player, Func<bool> done, float seconds, float step = 1)
    {
        // The condition is checked before each step, so a wait ends one step after it holds.
        for (float t = 0; t < seconds && !done(); t += step)
        {
            player.Run("wait " + step);
        }
        // The result is returned for the caller to assert, instead of failing here.
        return done();
    }
}
