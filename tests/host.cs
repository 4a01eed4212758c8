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
        string stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs"));
        Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
    }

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
