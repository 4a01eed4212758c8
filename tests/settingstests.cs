/*
 * Three xUnit tests drive the menu's settings, keybind and achievement components through the test
 * host. Each test resets the host, seeds PlayerPrefs or the preferences file, wires a component
 * with menuscene and advances frames with EngineHost. It then invokes UI events and checks both
 * the visible controls and what was persisted. The settings test checks that saved values reach
 * the controls on the first frame and that each change is written back. The keybind test follows
 * one bind through capture, save, reload at the next menu start, reset, and deletion of a
 * malformed file. The achievements test covers unlock display, a plain reset and the shift-held
 * delete-all path.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class settingstests
{
    [Fact]
    public void settings_panel_shows_saved_choices_and_saves_changes()
    {
        // The saved values are set after the reset and before the component is wired, so its first
        // frame reads them as the stored state.
        host.reset(1);
        PlayerPrefs.SetInt("qualitytype", 2);
        PlayerPrefs.SetInt("vsync", 0);
        PlayerPrefs.SetInt("fullscreen", 1);
        PlayerPrefs.SetInt("brightness_boost", 0);
        PlayerPrefs.SetInt("heart_sfx", 1);
        PlayerPrefs.SetFloat("sens", 2f);
        globalvars.volume = 0.5;
        // The highquality-tagged object is what the quality choice toggles: saved type 2 leaves it
        // inactive after the first frame, and the high button, saved as type 1, activates it
        // again.
        GameObject fancy = new GameObject("fancy") { tag = "highquality" };
        settingsmanager s = menuscene.wire(new GameObject("settings").AddComponent<settingsmanager>());
        // The asserts pair the saved volume 0.5 with "50% volume", and slider value 7 of max 10
        // with a saved 0.7 and "70% volume".
        s.volumeslider.maxValue = 10;
        s.settingslider.maxValue = 100;
        // The slider already holds the saved sensitivity, so no change comes from it at start.
        s.settingslider.value = 20;
        // One frame lets the component read the preferences at start-up, and every assert down to
        // the sensitivity check tests that pass.
        EngineHost.Frame();
        Assert.False(fancy.activeSelf);
        Assert.False(s.vsync.isOn);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.True(s.fullscreen.isOn);
        Assert.False(s.brightness_boost.isOn);
        Assert.True(s.disable_heart_sfx.isOn);
        Assert.Equal("50% volume", s.volumetxt.text);
        Assert.Equal("2.00 sensitivity", s.sensititytxt.text);
        Assert.Equal(2f, globalvars.sensitivity);

        // Each control is changed directly and the preferences are read back with no frame in
        // between, so every change handler must write to PlayerPrefs synchronously.
        s.quality_high.onClick.Invoke();
        s.vsync.isOn = true;
        s.fullscreen.isOn = false;
        s.brightness_boost.isOn = true;
        s.disable_heart_sfx.isOn = false;
        s.volumeslider.value = 7;
        Assert.True(fancy.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("qualitytype"));
        Assert.Equal(1, PlayerPrefs.GetInt("vsync"));
        Assert.Equal(0, PlayerPrefs.GetInt("fullscreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("brightness_boost"));
        Assert.Equal(0, PlayerPrefs.GetInt("heart_sfx"));
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("volume"), 3);
        Assert.Equal("70% volume", s.volumetxt.text);

        // With or without a leading hash, the input must store the same "#FF8000" and give the
        // same preview: red 255, green 128, blue 0, full alpha.
        foreach (string typed in new[] { "FF8000", "#FF8000" })
        {
            s.hexcolor.onEndEdit.Invoke(typed);
            Assert.Equal("applied successfully", s.applymsg.text);
            Assert.Equal("#FF8000", PlayerPrefs.GetString("cursorcolor"));
            Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), s.hexcolorpreview.color);
        }
        // A two-digit input is rejected: the message reports failure and the colour saved before
        // stays.
        s.hexcolor.onEndEdit.Invoke("12");
        Assert.Equal("failed to apply", s.applymsg.text);
        Assert.Equal("#FF8000", PlayerPrefs.GetString("cursorcolor"));
    }

    /// <summary>
    /// Creates a keybind button for bind slot 4 on the given panel, with its own save and reset
    /// buttons, and adds the component to the button's object.
    /// </summary>
    static keybindmanager bindbutton(GameObject panel)
    {
        Button b = menuscene.button("interact", panel);
        keybindmanager k = b.gameObject.AddComponent<keybindmanager>();
        k.type = 4;
        k.ui = panel;
        k.savekeybinds = menuscene.button("save", panel);
        k.resetkeybinds = menuscene.button("reset", panel);
        return k;
    }

    [Fact]
    public void keybinds_rebind_save_and_come_back_at_the_next_start()
    {
        host.reset(1);
        mainmenu menu = menuscene.build();
        menu.settingsui.SetActive(true);
        keybindmanager k = bindbutton(menu.settingsui);
        EngineHost.Frame();
        // A click starts a capture, and the next tapped key becomes slot 4.
        k.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("select a keybind (esc to cancel)", k.GetComponentInChildren<Text>().text);
        EngineHost.Tap(KeyCode.F);
        Assert.Equal((int)KeyCode.F, globalvars.keybinds[4]);
        k.savekeybinds.onClick.Invoke();
        string[] lines = File.ReadAllLines(globalvars.preferencesfile);
        Assert.Equal(10, lines.Length);
        Assert.Equal((int)KeyCode.F, BitConverter.ToInt32(Convert.FromBase64String(lines[4]), 0));

        // Esc cancels a capture: the menu closes the panel, the bind stays, and the next capture works.
        k.GetComponent<Button>().onClick.Invoke();
        EngineHost.Tap(KeyCode.Escape);
        Assert.False(menu.settingsui.activeSelf);
        Assert.Equal((int)KeyCode.F, globalvars.keybinds[4]);
        // Reopening through the settings button and running a frame lets the bind button capture
        // again.
        menu.settingsbtn.onClick.Invoke();
        EngineHost.Frame();
        k.GetComponent<Button>().onClick.Invoke();
        EngineHost.Tap(KeyCode.G);
        Assert.Equal((int)KeyCode.G, globalvars.keybinds[4]);

        // The next start of the menu brings the saved bind back.
        globalvars.keybinds = (int[])globalvars.defkeybinds.Clone();
        EngineHost.Reset(1);
        menu = menuscene.build();
        EngineHost.Frame();
        Assert.Equal((int)KeyCode.F, globalvars.keybinds[4]);

        menu.settingsui.SetActive(true);
        k = bindbutton(menu.settingsui);
        EngineHost.Frame();
        // Reset puts slot 4 back to E, and the file is rewritten at once.
        k.resetkeybinds.onClick.Invoke();
        Assert.Equal((int)KeyCode.E, globalvars.keybinds[4]);
        Assert.Equal((int)KeyCode.E, BitConverter.ToInt32(Convert.FromBase64String(File.ReadAllLines(globalvars.preferencesfile)[4]), 0));

        // A file with another number of lines is deleted.
        File.WriteAllLines(globalvars.preferencesfile, lines.Take(3));
        EngineHost.Reset(1);
        menuscene.build();
        EngineHost.Frame();
        Assert.False(File.Exists(globalvars.preferencesfile));
    }

    /// <summary>
    /// Creates a stats loader whose child labels for kills, completions and time all start at "0",
    /// in the order the assertions index them.
    /// </summary>
    static statloader stats()
    {
        statloader s = new GameObject("stats").AddComponent<statloader>();
        foreach (string name in new[] { "totalkillscount", "totalcompletions", "totaltime" })
        {
            menuscene.add<Text>(name, s.gameObject).text = "0";
        }
        return s;
    }

    [Fact]
    public void achievements_panel_shows_unlocks_resets_and_deletes_all()
    {
        host.reset(1);
        PlayerPrefs.SetInt("badend", 1);
        PlayerPrefs.SetInt("totalkills", 12);
        PlayerPrefs.SetInt("totalwins", 3);
        // totaltime is stored encrypted with globalvars.key, and its 90 seconds must show as
        // "1:30", while kills 12 and wins 3 show as plain numbers.
        PlayerPrefs.SetString("totaltime", Encryption.EncryptString("90", globalvars.key));
        settingsachivmentloader a = menuscene.wire(new GameObject("achievements").AddComponent<settingsachivmentloader>());
        // The confirm panel starts hidden, so the later check proves that the confirm button opens
        // it.
        a.confirmui.SetActive(false);
        statloader s = stats();
        EngineHost.Frame();
        Assert.Equal("badend [unlocked]", a.acnamebadend.text);
        Assert.Same(a.badendlogo, a.logoelembadend.texture);
        Assert.Equal("locked", a.acnamegoodend.text);
        Assert.Same(a.locked, a.logoelemgoodend.texture);
        Text[] labels = s.GetComponentsInChildren<Text>();
        Assert.Equal(new[] { "12", "3", "1:30" }, labels.Select(t => t.text));

        // A plain yes, without shift, clears unlocks and stats but does not quit: badend relocks
        // and the kills label goes back to "0".
        a.confirm_btn.onClick.Invoke();
        Assert.True(a.confirmui.activeSelf);
        a.yes.onClick.Invoke();
        Assert.False(a.confirmui.activeSelf);
        Assert.False(PlayerPrefs.HasKey("badend"));
        Assert.Equal("locked", a.acnamebadend.text);
        Assert.Equal("0", labels[0].text);
        Assert.False(Application.quitRequested);

        // With left shift held, yes deletes every preference and file and quits.
        PlayerPrefs.SetInt("goodend", 1);
        // Replace strips "/maps" from the literal, so the json file lands directly in the
        // persistent data path, where the delete-all check looks.
        File.WriteAllText(Application.persistentDataPath + "/maps/a.json".Replace("/maps", ""), "{}");
        EngineHost.Press(KeyCode.LeftShift);
        a.yes.onClick.Invoke();
        Assert.False(PlayerPrefs.HasKey("goodend"));
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.json"));
        Assert.True(Application.quitRequested);
    }
}
