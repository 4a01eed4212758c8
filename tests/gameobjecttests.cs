/*
 * Tests the game-wide object built around a mute component: the settings it applies from
 * preferences, the files it sets up, the play-time total it saves encrypted, the Discord state,
 * cheat words typed at the keyboard, and the volume, brightness and anticheat components. Each
 * test starts from host.reset with a build index, builds its objects in code, drives frames
 * through EngineHost, and then checks globals, preferences and files.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class gameobjecttests
{
    /// <summary>
    /// Points the mute's dontdestroy field at the object the mute sits on; both tests that need the
    /// game-wide object build it this way before their first frame.
    /// </summary>
    static mute startmute()
    {
        GameObject kept = new GameObject("dontdestroy");
        mute m = kept.AddComponent<mute>();
        m.dontdestroy = kept;
        return m;
    }

    [Fact]
    public void game_wide_object_applies_settings_counts_time_and_takes_cheats()
    {
        host.reset(5);
        PlayerPrefs.SetInt("vsync", 0);
        PlayerPrefs.SetInt("fullscreen", 0);
        PlayerPrefs.SetFloat("volume", 0.5f);
        // This file is written before the first frame, and its contents must still read mine after
        // that frame.
        string notes = Application.persistentDataPath + "/profilenotez.txt";
        File.WriteAllText(notes, "mine");
        startmute();
        EngineHost.Frame();
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(Screen.fullScreen);
        Assert.Equal(0.5, globalvars.volume, 3);
        Assert.True(Directory.Exists(globalvars.editorcustomlevelpath));
        Assert.True(File.Exists(Application.persistentDataPath + "/leveleditorguide.txt"));
        Assert.Equal("mine", File.ReadAllText(notes));
        Assert.Equal("Playing Endless mode", Discord.ActivityManager.lastActivity.Value.State);

        // 61 s of frames make one whole minute, so the saved total reads 1; it is stored as an
        // encrypted string and read back with globalvars.key.
        EngineHost.Run(61f);
        Assert.Equal("1", Encryption.DecryptString(PlayerPrefs.GetString("totaltime"), globalvars.key));
        // A restart goes on from the saved minutes.
        EngineHost.Reset(1);
        // The preferences are reloaded after the engine reset, so the new mute starts from the
        // saved 1, and another 61 s brings it to 2.
        PlayerPrefs.Reload();
        startmute();
        EngineHost.Run(61f);
        Assert.Equal("2", Encryption.DecryptString(PlayerPrefs.GetString("totaltime"), globalvars.key));
        // Apart from the restart, only the build index changed: 5 above showed Endless mode, and 1
        // here shows the menu.
        Assert.Equal("In menu", Discord.ActivityManager.lastActivity.Value.State);

        // Each word is typed one key at a time, and typing god a second time turns it off again,
        // so these words toggle their cheats rather than set them.
        keys.type("god");
        Assert.True(globalvars.god);
        keys.type("fast");
        Assert.True(globalvars.issonicc);
        keys.type("ammo");
        Assert.True(globalvars.noreload);
        keys.type("god");
        Assert.False(globalvars.god);
    }

    [Fact]
    public void fresh_start_saves_default_volume_and_fullscreen()
    {
        host.reset(1);
        startmute();
        EngineHost.Frame();
        // With nothing saved, vsync, fullscreen and volume all default to 1, and the fullscreen
        // and volume defaults are written back to the preferences.
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(1, PlayerPrefs.GetInt("fullscreen"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("volume"));
    }

    [Fact]
    public void volume_scaling_brightness_overlay_and_anticheat()
    {
        host.reset(2);
        // A volume of 1.5 scales each source: 0.8 × 1.5 = 1.2 is capped at 1, and 0.4 × 1.5 = 0.6;
        // the inactive quiet source is scaled too.
        globalvars.volume = 1.5;
        AudioSource loud = new GameObject("loud").AddComponent<AudioSource>();
        loud.volume = 0.8f;
        AudioSource quiet = new GameObject("quiet").AddComponent<AudioSource>();
        quiet.volume = 0.4f;
        quiet.gameObject.SetActive(false);
        new GameObject("volume").AddComponent<alvolumeupdate>();
        brightness_boost boost = new GameObject("boost").AddComponent<brightness_boost>();
        boost.sr = boost.gameObject.AddComponent<SpriteRenderer>();
        new GameObject("anticheat").AddComponent<anticheat>();
        EngineHost.Frame();
        Assert.Equal(1f, loud.volume);
        Assert.Equal(0.6f, quiet.volume, 3);
        Assert.Equal(0.7f, boost.sr.color.a, 3);
        Assert.True(Application.quitRequested);

        host.reset(2);
        PlayerPrefs.SetInt("brightness_boost", 0);
        // With brightness_boost at 0 and bad ending 2 recorded, the overlay alpha comes out at
        // 0.9843, and anticheat no longer asks to quit.
        settingsachivmentloader.badend(2);
        boost = new GameObject("boost").AddComponent<brightness_boost>();
        boost.sr = boost.gameObject.AddComponent<SpriteRenderer>();
        new GameObject("anticheat").AddComponent<anticheat>();
        EngineHost.Frame();
        Assert.Equal(0.9843f, boost.sr.color.a, 3);
        Assert.False(Application.quitRequested);
    }
}
