using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// Boots the game as the console player does, on a fresh save folder; the tests then type the player's commands.
public static class Play
{
    // A save whose guide is finished (the tutorial's own test starts without it).
    public const string GuideDone = "{\"guideIndex\":20,\"closeIndex\":20}";

    public static PlayerSession Boot(Dictionary<string, object> prefs = null)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), JsonConvert.SerializeObject(prefs));
        }
        PlayerSession session = new PlayerSession();
        session.Boot(dir);
        return session;
    }

    // The lobby of a new player who has finished the guide.
    public static PlayerSession Lobby()
    {
        return Boot(new Dictionary<string, object> { { "Guide", GuideDone } });
    }

    public static string Text(string path)
    {
        return EngineLoop.FindPath(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static GameApp App
    {
        get { return GameObject.Find("GameApp").GetComponent<GameApp>(); }
    }
}
