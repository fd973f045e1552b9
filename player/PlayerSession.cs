// The console player's part, shared with the tests: boots the game on the engine stand-in as a Unity build starts,
// and runs the typed commands (tap, drag, toggle, type, wait, show, quit), returning what the player prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerSession
{
    // Game time run after the boot, so the game has started, and after a tap, drag or toggle, so its effects show.
    public const float StartSeconds = 3f;
    public const float InputSeconds = 0.5f;

    public bool Quitted { get; private set; }

    // Starts the game afresh; saveDir is the PlayerPrefs folder (null: $GAME_SAVE_DIR, else ./save); seed seeds the random
    // numbers (null: the engine's fixed seed).
    public void Boot(string saveDir, int? seed = null)
    {
        Assembly game = typeof(GameApp).Assembly;
        EngineLoop.Reset();
        if (seed != null)
        {
            UnityEngine.Random.InitState(seed.Value);
        }
        EngineLoop.ContentRoot = Path.GetDirectoryName(game.Location);
        if (saveDir != null)
        {
            EngineLoop.SaveDirectory = saveDir;
        }
        Promise.UnhandledException -= LogRejection;
        Promise.UnhandledException += LogRejection;
        Quitted = false;
        EngineLoop.Boot(game);
        EngineLoop.RunSeconds(StartSeconds);
    }

    // One command line; returns the answer (one or more lines), or null for a blank line.
    public string Run(string command)
    {
        string rest = command.Trim();
        if (rest.Length == 0)
        {
            return null;
        }
        string verb = Word(ref rest);
        switch (verb)
        {
            case "tap":
                return Tap(Unquote(rest));
            case "toggle":
                return Toggle(Unquote(rest));
            case "drag":
                return Drag(Word(ref rest), Unquote(rest));
            case "type":
                return Type(Word(ref rest), rest);
            case "wait":
                return Wait(rest);
            case "show":
                return Show();
            case "quit":
                EngineLoop.Quit();
                Quitted = true;
                return "ok";
            default:
                return "error: unknown command '" + verb + "' (tap, drag, toggle, type, wait, show, quit)";
        }
    }

    // The active UI tree: every active object under the active roots, two spaces a level, with what it shows.
    public string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in EngineLoop.GetRootObjects())
        {
            if (root.activeSelf)
            {
                Write(root.transform, 0, text);
            }
        }
        return text.ToString().TrimEnd('\n');
    }

    private string Tap(string path)
    {
        GameObject go = Find(path, out string error);
        if (go == null)
        {
            return error;
        }
        return Deliver(() => PointerInput.Tap(go)) ? "ok" : "error: nothing at " + path + " takes a tap";
    }

    private string Toggle(string path)
    {
        GameObject go = Find(path, out string error);
        if (go == null)
        {
            return error;
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle == null)
        {
            return "error: " + path + " has no Toggle";
        }
        Deliver(() => PointerInput.Tap(go));
        return "ok: " + (toggle.isOn ? "on" : "off");
    }

    private string Drag(string fromPath, string toPath)
    {
        if (toPath.Length == 0)
        {
            return "error: drag needs <from> <to>";
        }
        GameObject from = Find(fromPath, out string error);
        GameObject to = from == null ? null : Find(toPath, out error);
        if (to == null)
        {
            return error;
        }
        return Deliver(() => PointerInput.Drag(from, to, () => EngineLoop.RunSeconds(InputSeconds))) ? "ok" : "error: nothing at " + fromPath + " takes a drag";
    }

    private string Type(string path, string text)
    {
        if (text.Length == 0)
        {
            return "error: type needs <path> <text>";
        }
        GameObject go = Find(path, out string error);
        if (go == null)
        {
            return error;
        }
        Dropdown dropdown = go.GetComponent<Dropdown>();
        int option;
        if (dropdown != null && int.TryParse(Unquote(text), out option))
        {
            // A dropdown takes the number of the option picked from its list.
            dropdown.value = option;
            return "ok: " + OneLine(dropdown.options[dropdown.value].text);
        }
        InputField field = go.GetComponent<InputField>();
        if (field == null)
        {
            return "error: " + path + " has no InputField";
        }
        field.text = Unquote(text);
        return "ok";
    }

    private string Wait(string seconds)
    {
        float value;
        if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || !(value >= 0f))
        {
            return "error: wait needs a number of seconds";
        }
        EngineLoop.RunSeconds(value);
        return "ok";
    }

    // The active object at a path from a root; null with the error line when it is missing or inactive.
    // A part "name#N" takes the N-th (from 1) of the children so named, as the copies in a list are.
    public static GameObject Find(string path, out string error)
    {
        GameObject go = path.Contains('#') ? Walk(Roots(), path.Split('/'), 0) : EngineLoop.FindPath(path);
        error = null;
        if (path.Length == 0)
        {
            error = "error: missing object path";
        }
        else if (go == null)
        {
            error = "error: no object at " + path;
        }
        else if (!go.activeInHierarchy)
        {
            error = "error: " + path + " is inactive";
        }
        return error == null ? go : null;
    }

    private static GameObject Walk(List<Transform> pool, string[] parts, int at)
    {
        string name = parts[at];
        int hash = name.LastIndexOf('#');
        int n;
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n))
        {
            n = 0;
        }
        else
        {
            name = name.Substring(0, hash);
        }
        int seen = 0;
        foreach (Transform t in pool)
        {
            if (t.name != name || (n > 0 && ++seen != n))
            {
                continue;
            }
            GameObject found = at == parts.Length - 1 ? t.gameObject : Walk(Children(t), parts, at + 1);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static List<Transform> Roots()
    {
        return EngineLoop.GetRootObjects().ConvertAll(root => root.transform);
    }

    private static List<Transform> Children(Transform t)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            children.Add(t.GetChild(i));
        }
        return children;
    }

    // Delivers a pointer input as the event system does (a handler's exception is logged and the game goes on);
    // when something took it, runs frames so its effects show.
    private static bool Deliver(Func<bool> input)
    {
        bool taken = true;
        try
        {
            taken = input();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        if (taken)
        {
            EngineLoop.RunSeconds(InputSeconds);
        }
        return taken;
    }

    private static void Write(Transform t, int depth, StringBuilder text)
    {
        GameObject go = t.gameObject;
        text.Append(' ', depth * 2).Append(go.name);
        Text label = Shown<Text>(go);
        if (label != null)
        {
            text.Append(" \"").Append(OneLine(label.text)).Append('"');
        }
        Button button = Shown<Button>(go);
        if (button != null)
        {
            text.Append(button.interactable ? " [button]" : " [button (off)]");
        }
        Toggle toggle = Shown<Toggle>(go);
        if (toggle != null)
        {
            text.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
        }
        InputField field = Shown<InputField>(go);
        if (field != null)
        {
            text.Append(" [input \"").Append(OneLine(field.text)).Append("\"]");
        }
        Dropdown dropdown = Shown<Dropdown>(go);
        if (dropdown != null && dropdown.options.Count > 0)
        {
            text.Append(" [dropdown ").Append(dropdown.value).Append(" \"").Append(OneLine(dropdown.options[dropdown.value].text)).Append("\"]");
        }
        Slider slider = Shown<Slider>(go);
        if (slider != null)
        {
            text.Append(" [slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
        }
        Image image = Shown<Image>(go);
        if (image != null && image.overrideSprite != null)
        {
            text.Append(" [image ").Append(image.overrideSprite.name).Append(']');
        }
        text.Append('\n');
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                Write(child, depth + 1, text);
            }
        }
    }

    // The object's component of that type when it is enabled (a disabled one shows nothing).
    private static T Shown<T>(GameObject go) where T : Behaviour
    {
        T c = go.GetComponent<T>();
        return c != null && c.enabled ? c : null;
    }

    private static string OneLine(string text)
    {
        return text.Replace("\r", "").Replace("\n", "\\n");
    }

    // Takes the first word (or "quoted words") off the line.
    private static string Word(ref string rest)
    {
        int end = rest.StartsWith('"') ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
        string word = end < 0 ? rest : rest.Substring(0, end + (rest.StartsWith('"') ? 1 : 0));
        rest = rest.Substring(word.Length).Trim();
        return Unquote(word);
    }

    private static string Unquote(string text)
    {
        return text.Length >= 2 && text.StartsWith('"') && text.EndsWith('"') ? text.Substring(1, text.Length - 2) : text;
    }

    private static void LogRejection(object sender, ExceptionEventArgs e)
    {
        Debug.LogError("Unhandled promise rejection: " + e.Exception);
    }
}
