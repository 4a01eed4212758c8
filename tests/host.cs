// Test host: a data folder of the tests' own, no traffic off the machine, and a clean game state
// for each test (the scripts share static state, so tests run one at a time).
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class host
{
    public static readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void init()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", data);
        // mute's version check goes through this unused local port instead of leaving the machine.
        Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:9");
        Environment.SetEnvironmentVariable("XDG_OPEN_LOG", openlog);
        string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
        Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
    }

    /// <summary>Where the xdg-open stand-in records what it was asked to open.</summary>
    public static readonly string openlog = Path.Combine(Path.GetTempPath(), "game-tests-open-" + Environment.ProcessId + ".log");

    static readonly int[] defaults = { 119, 115, 97, 100, 101, 323, 304, 113, 114, 27 };

    /// <summary>Empties the world, the data folder, preferences and the game's static state, and sets the build index.</summary>
    public static void reset(int buildindex)
    {
        EngineHost.Reset(buildindex);
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        PlayerPrefs.DeleteAll();
        globalvars.resetvars();
        Array.Copy(defaults, globalvars.defkeybinds, defaults.Length);
        globalvars.keybinds = (int[])defaults.Clone();
        globalvars.god = globalvars.issonicc = globalvars.noreload = false;
        globalvars.volume = 1.0;
        globalvars.waituntilnobuttonspressed = globalvars.waittillkeyuppause = globalvars.cantpause = false;
        globalvars.isinfoshowingendless = false;
        globalvars.discord_details = globalvars.discord_status = "";
        globalvars.username = null;
        globalvars.ffascore = 0;
        globalvars.botdiff = 1;
        globalvars.mp_exp = 0;
        XInputDotNetPure.GamePad.SetState(XInputDotNetPure.PlayerIndex.One, default);
        PlayFab.PlayFabClientAPI.Reset();
        Discord.ActivityManager.lastActivity = null;
        uicontrollerbrowse.disabled = false;
        uicontrollerbrowse.waittillareleased = false;
    }
}

public static class keys
{
    /// <summary>Types a lower-case word one key press at a time, as a player would.</summary>
    public static void type(string word)
    {
        foreach (char c in word)
        {
            KeyCode k = KeyCode.A + (c - 'a');
            EngineHost.SetTyped(c.ToString());
            EngineHost.Tap(k);
        }
    }
}

public static class playerscene
{
    /// <summary>
    /// The player as a play scene holds it: tagged Player, with its body, sprite, box, movement,
    /// weapons and labels (the ammo label on its own panel), the main camera, and one spawn point
    /// at (10, 0).
    /// </summary>
    public static movement build()
    {
        GameObject p = new GameObject("player") { tag = "Player" };
        Rigidbody2D body = p.AddComponent<Rigidbody2D>();
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<BoxCollider2D>();
        movement m = p.AddComponent<movement>();
        m.player = body;
        m.mainCamera = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
        m.bulletcount = menuscene.add<UnityEngine.UI.Text>("bulletcount", new GameObject("ammopanel"));
        m.playerghost = EngineHost.Prefab(new GameObject("ghost"));
        m.playerghost.AddComponent<ghost>().player = p;
        menuscene.wire(m);
        m.pausemenu.SetActive(false);
        m.gameovrscreen.SetActive(false);
        GameObject spawn = new GameObject("spawn");
        spawn.transform.position = new Vector3(10, 0, 0);
        m.spawnpointarr = new[] { spawn };
        m.uielementstodestroy = new GameObject[0];
        return m;
    }

    /// <summary>A contact from another object's collider, delivered as the physics engine would.</summary>
    public static void hit(Component target, string message, GameObject other)
    {
        Collider2D c = other.GetComponent<Collider2D>() ?? other.AddComponent<BoxCollider2D>();
        target.gameObject.SendMessage(message, new Collision2D(c));
    }

    /// <summary>The player walks into (or out of) a trigger zone, as the physics engine reports it.</summary>
    public static void enter(Component zone, movement m) => zone.gameObject.SendMessage("OnTriggerEnter2D", m.GetComponent<Collider2D>());
    public static void leave(Component zone, movement m) => zone.gameObject.SendMessage("OnTriggerExit2D", m.GetComponent<Collider2D>());

    /// <summary>The value the leaderboard service holds for a statistic's only player.</summary>
    public static int posted(string statistic)
    {
        int value = -1;
        PlayFab.PlayFabClientAPI.GetLeaderboard(new PlayFab.ClientModels.GetLeaderboardRequest { StatisticName = statistic },
            r => value = System.Linq.Enumerable.Single(r.Leaderboard).StatValue, e => { });
        return value;
    }

    public static GameObject tagged(string name, string tag, Vector3 position)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        g.AddComponent<BoxCollider2D>();
        return g;
    }
}

public static class frames
{
    /// <summary>Runs frames until the condition holds or the seconds run out; says whether it held.</summary>
    public static bool until(System.Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.02f)
        {
            EngineHost.Frame();
        }
        return condition();
    }
}
