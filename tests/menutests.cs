/*
 * Tests the main menu that menuscene.build puts together: which panel each button opens, which
 * scene play and endless mode lead to given the saved endings and wins, the version label, the
 * delayed quit, and the hover highlight from onhover. After each click, a run of frames lets the
 * loading or fading step finish before the scene index is checked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class menutests
{
    [Fact]
    public void main_menu_opens_panels_guards_locked_modes_and_plays()
    {
        host.reset(1);
        mainmenu menu = menuscene.build();
        menu.upgradeui.SetActive(true);
        EngineHost.Frame();

        // Opening settings also closes the upgrade panel that was open.
        menu.settingsbtn.onClick.Invoke();
        Assert.True(menu.settingsui.activeSelf);
        Assert.False(menu.upgradeui.activeSelf);

        // No recorded win: endless loads nothing and the notice fades in.
        menu.endlessmode.onClick.Invoke();
        EngineHost.Run(1.5f);
        // 1.5 s gives the notice time to fade in past 0.9 while the scene stays at the menu.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(menu.notificationtxt.color.a > 0.9f);

        // The first play goes to the tutorial (8) and records the warning as seen.
        menu.playbtn.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.Equal(8, SceneManager.GetActiveScene().buildIndex);
        Assert.True(PlayerPrefs.HasKey("playwarn"));
    }
}

public class menurulestests
{
    [Fact]
    public void menu_routes_play_by_endings_and_opens_locked_modes_after_a_win()
    {
        host.reset(1);
        // playwarn only has to exist, so an empty string marks the warning as seen, and play skips
        // the tutorial.
        PlayerPrefs.SetString("playwarn", "");
        PlayerPrefs.SetInt("badend", 1);
        PlayerPrefs.SetInt("goodend", 1);
        PlayerPrefs.SetInt("totalwins", 1);
        mainmenu menu = menuscene.build();
        EngineHost.Frame();
        Assert.Equal("v " + Application.version, menu.buildint.text);
        menu.multiplayerbtn.onClick.Invoke();
        Assert.True(menu.Multiplayerui.activeSelf);
        menu.dlcbtn.onClick.Invoke();
        Assert.True(menu.dlcui.activeSelf);
        menu.dlcuiexit.onClick.Invoke();
        Assert.False(menu.dlcui.activeSelf);
        // Both endings but not the true one lead to the true ending's scene.
        menu.playbtn.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.Equal(9, SceneManager.GetActiveScene().buildIndex);

        // EngineHost.Reset, unlike host.reset, leaves the preferences alone, so the win still
        // holds; with trueend added, endless mode now loads scene 5.
        EngineHost.Reset(1);
        PlayerPrefs.SetInt("trueend", 1);
        menu = menuscene.build();
        EngineHost.Frame();
        menu.endlessmode.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);

        EngineHost.Reset(1);
        menu = menuscene.build();
        EngineHost.Frame();
        menu.playbtn.onClick.Invoke();
        EngineHost.Run(1f);
        // With all three endings recorded, play goes to scene 2.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        EngineHost.Reset(1);
        // develop is only read while the menu starts, so switching it off after the first frame
        // leaves the development tag on the label.
        globalvars.develop = true;
        menu = menuscene.build();
        EngineHost.Frame();
        globalvars.develop = false;
        Assert.Equal("v " + Application.version + " [development build]", menu.buildint.text);
        menu.quitbtn.onClick.Invoke();
        // Quitting waits: it is not yet requested at 0.3 s but is by 0.6 s.
        EngineHost.Run(0.3f);
        Assert.False(Application.quitRequested);
        EngineHost.Run(0.3f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void hover_lights_unlocked_buttons_only()
    {
        host.reset(1);
        GameObject canvas = new GameObject("Canvas");
        Button open = menuscene.button("open", canvas);
        Button locked = menuscene.button("endless", canvas);
        foreach (Button b in new[] { open, locked })
        {
            b.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.5f);
        }
        open.gameObject.AddComponent<onhover>();
        onhover lockedhover = locked.gameObject.AddComponent<onhover>();
        // A locked onhover shows its lock icon on the first frame and ignores pointer enter, so
        // its text stays at 0.5 alpha; the open button's text goes to full alpha on enter and back
        // to 0.5 on exit.
        lockedhover.locked = true;
        lockedhover.lockicon = new GameObject("lock");
        lockedhover.lockicon.SetActive(false);
        EngineHost.Frame();
        Assert.True(lockedhover.lockicon.activeSelf);
        foreach (Button b in new[] { open, locked })
        {
            b.GetComponent<onhover>().OnPointerEnter(null);
        }
        Assert.Equal(1f, open.GetComponentInChildren<Text>().color.a);
        Assert.Equal(0.5f, locked.GetComponentInChildren<Text>().color.a);
        open.GetComponent<onhover>().OnPointerExit(null);
        Assert.Equal(0.5f, open.GetComponentInChildren<Text>().color.a);
    }
}
