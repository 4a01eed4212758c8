/*
 * Checks scene changes and scripted flow: the death screen and pause menu buttons, the tutorial's
 * step-by-step messages, and the play warning with the tutorial exit trigger. Each part builds its
 * objects by hand after host.reset and presses buttons by invoking onClick or keys through
 * EngineHost. It then reads the active build index, the time scale and the global state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class runtests
{
    [Fact]
    public void death_screen_and_pause_menu_buttons_restart_or_leave()
    {
        host.reset(5);
        ingameui ui = menuscene.wire(new GameObject("gameover").AddComponent<ingameui>());
        ui.buttonstointeractwith = new[] { ui.tryagain, ui.backtomenu };
        Button pausebutton = menuscene.button("backtomenu", new GameObject("pausemenu"));
        pausebutton.gameObject.AddComponent<backtomenu>();
        EngineHost.Frame();
        // Try again runs with time stopped and mana at 500. It is expected to reload build 5 with
        // timeScale 1 and mana 0, leaving the old ingameui destroyed, which Unity's == reports as
        // null.
        Time.timeScale = 0;
        globalvars.mana = 500;
        ui.tryagain.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, globalvars.mana);
        Assert.True(ui == null);

        host.reset(5);
        ui = menuscene.wire(new GameObject("gameover").AddComponent<ingameui>());
        ui.buttonstointeractwith = new[] { ui.tryagain, ui.backtomenu };
        EngineHost.Frame();
        Time.timeScale = 0;
        // Back to menu from the death screen loads build 1 and restarts time.
        ui.backtomenu.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);

        host.reset(2);
        pausebutton = menuscene.button("backtomenu", new GameObject("pausemenu"));
        pausebutton.gameObject.AddComponent<backtomenu>();
        EngineHost.Frame();
        // Leaving from the pause menu in build 2 also clears the pause flag, the audio pause and
        // the inventory.
        Time.timeScale = 0;
        globalvars.paused = true;
        AudioListener.pause = true;
        globalvars.inventory.Add(globalvars.items.Glock);
        pausebutton.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(globalvars.paused || AudioListener.pause);
        Assert.Empty(globalvars.inventory);
    }

    [Fact]
    public void tutorial_moves_sprints_picks_up_shoots_and_opens_the_exit()
    {
        host.reset(8);
        movement m = playerscene.build();
        tutorialscript t = menuscene.wire(new GameObject("tutorial").AddComponent<tutorialscript>());
        t.player = m.gameObject;
        t.gun_glock = m.gun_glock;
        t.bulletcount = m.bulletcount;
        // The guns, the end door and the Glock start hidden, for the tutorial to reveal one step
        // at a time.
        t.guns.SetActive(false);
        t.enddoor.SetActive(false);
        m.gun_glock.SetActive(false);
        GameObject pickup = new GameObject("pickup");
        pickup.transform.SetParent(t.guns.transform);
        pickup.AddComponent<tutorialgunpickup>();
        guntests.gun<Gun_Shotgun>(m, m.gun_glock);
        EngineHost.Frame();
        Assert.Equal("move using WASD", t.messagetxt.text);
        EngineHost.Press(KeyCode.D);
        // Moving for 0.1 s moves the message on to the sprint step. Sprinting for 3.2 s covers its
        // 3 s and shows the guns.
        EngineHost.Run(0.1f);
        Assert.StartsWith("Sprint using LeftShift for 3", t.messagetxt.text);
        EngineHost.Press(KeyCode.LeftShift);
        EngineHost.Run(3.2f);
        EngineHost.Release(KeyCode.LeftShift);
        EngineHost.Release(KeyCode.D);
        Assert.True(t.guns.activeSelf);
        Assert.Equal("Go and pickup any gun by walking up to it and pressing E", t.messagetxt.text);

        // E at the pickup equips gun 1, shows the Glock and a full 15 round count.
        playerscene.enter(pickup.transform, m);
        EngineHost.Tap(KeyCode.E);
        EngineHost.Frame();
        Assert.True(globalvars.tutorialgunpickedup);
        Assert.True(m.gun_glock.activeSelf);
        Assert.Equal(1, globalvars.tempeqgun);
        Assert.Equal("ammo: 15 \\ 30", m.bulletcount.text);
        Assert.Equal("You can shoot by using Mouse0", t.messagetxt.text);
        // One shot completes the last step and shows the end door.
        EngineHost.Tap(KeyCode.Mouse0);
        EngineHost.Frame();
        Assert.True(globalvars.tutorialgunshoot);
        Assert.True(t.enddoor.activeSelf);
        Assert.StartsWith("Now you can go and exit the tutorial", t.messagetxt.text);
    }

    [Fact]
    public void play_warning_and_tutorial_trigger_lead_on()
    {
        host.reset(1);
        GameObject warning = new GameObject("warning");
        menuscene.button("yes", warning);
        Button no = menuscene.button("no", warning);
        warning.AddComponent<playthroughwarning>();
        EngineHost.Frame();
        // No hides the warning. Yes, the first child, stores playwarn as 1 and makes build 2
        // active.
        no.onClick.Invoke();
        Assert.False(warning.activeSelf);
        warning.SetActive(true);
        warning.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("playwarn"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        movement m = playerscene.build();
        ontriggerchangescene exit = menuscene.wire(new GameObject("exit").AddComponent<ontriggerchangescene>());
        EngineHost.Frame();
        // After E at the exit, the scene is still 2 at 1.5 s and is the tutorial room by 2.3 s.
        playerscene.enter(exit, m);
        EngineHost.Tap(KeyCode.E);
        EngineHost.Run(1.5f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Run(0.8f);
        Assert.Equal(scenes.TUTORIAL_ROOM, SceneManager.GetActiveScene().buildIndex);
    }
}
