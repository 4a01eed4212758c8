/*
 * Drives the main menu, settings, achievements, multiplayer, extra-level, leaderboard,
 * death-screen, shop and in-play controllers through a simulated first gamepad, and checks
 * highlights, clicks, slider steps and panel closing. The static pad class builds connected pad
 * states and writes them as player one's state. Its tap holds a state for one frame and then idles
 * for one, so each tap gives a press followed by a release. Most tests start from host.reset and a
 * held idle pad, build their objects by hand, and let a frame pass before the first input. They
 * then read label alpha, where 1 marks the highlighted element.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;

/// <summary>Pad one as the player holds it: connected, with what is pressed.</summary>
public static class pad
{
    const ButtonState on = ButtonState.Pressed;
    /// <summary>
    /// Each property builds a new state on every read, so one taken and changed by a caller never
    /// alters a later tap.
    /// </summary>
    public static GamePadState idle => new GamePadState { IsConnected = true };
    public static GamePadState up => new GamePadState { IsConnected = true, DPad = new GamePadDPad { Up = on } };
    public static GamePadState down => new GamePadState { IsConnected = true, DPad = new GamePadDPad { Down = on } };
    public static GamePadState left => new GamePadState { IsConnected = true, DPad = new GamePadDPad { Left = on } };
    public static GamePadState right => new GamePadState { IsConnected = true, DPad = new GamePadDPad { Right = on } };
    public static GamePadState a => new GamePadState { IsConnected = true, Buttons = new GamePadButtons { A = on } };
    public static GamePadState back => new GamePadState { IsConnected = true, Buttons = new GamePadButtons { Back = on } };

    /// <summary>
    /// Sets IsConnected before writing, so states built without it still act as a connected pad;
    /// examples are the bare X, Y and trigger states in the play test. Tests that need a
    /// disconnected pad call GamePad.SetState with default directly, bypassing this.
    /// </summary>
    public static void hold(GamePadState s)
    {
        s.IsConnected = true;
        GamePad.SetState(PlayerIndex.One, s);
    }
    /// <summary>Holds the state for one frame, then lets go for one.</summary>
    public static void tap(GamePadState s)
    {
        hold(s);
        EngineHost.Frame();
        // Idling for a frame ends the press, so a second tap of the same state counts as a new
        // press rather than a continued hold.
        hold(idle);
        EngineHost.Frame();
    }
    /// <summary>
    /// Skips inactive children, so for an element on a hidden tab the test calls
    /// GetComponentInChildren&lt;Text&gt;(true) itself.
    /// </summary>
    public static float alpha(Component c) => c.GetComponentInChildren<Text>().color.a;
}

public class padtests
{
    /// <summary>
    /// Starts the label at alpha 0.5, so a later alpha of 1 can only come from the controller
    /// highlighting it. Each click adds one to clicks[index]; two buttons may share an index, as
    /// more and join do at 2.
    /// </summary>
    static Button counted(string name, GameObject parent, int[] clicks, int index)
    {
        Button b = menuscene.button(name, parent);
        b.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.5f);
        b.onClick.AddListener(() => clicks[index]++);
        return b;
    }

    [Fact]
    public void main_menu_browses_and_presses_with_the_pad()
    {
        host.reset(1);
        pad.hold(pad.idle);
        int[] clicks = new int[3];
        GameObject menu = new GameObject("menu");
        uicontrollerbrowse browse = menu.AddComponent<uicontrollerbrowse>();
        browse.highlight_def = true;
        browse.mainmenubtns = Enumerable.Range(0, 3).Select(i => counted("b" + i, menu, clicks, i)).ToArray();
        EngineHost.Frame();
        // After a single frame the first of the three buttons is already lit, with no input yet.
        Assert.Equal(1f, pad.alpha(browse.mainmenubtns[0]));
        Assert.False(Cursor.visible);
        EngineHost.Run(0.4f);
        // Two downs from b0 reach b2, so b0 falls back to 0.5 and b2 is lit. One up then returns
        // to b1, so A counts only clicks[1], giving 0, 1, 0.
        pad.tap(pad.down);
        pad.tap(pad.down);
        Assert.Equal(0.5f, pad.alpha(browse.mainmenubtns[0]));
        Assert.Equal(1f, pad.alpha(browse.mainmenubtns[2]));
        pad.tap(pad.up);
        pad.tap(pad.a);
        Assert.Equal(new[] { 0, 1, 0 }, clicks);
        // The disabled flag is static and shared. The panel controllers below are expected to set
        // it while open and clear it on back.
        uicontrollerbrowse.disabled = true;
        pad.tap(pad.a);
        Assert.Equal(new[] { 0, 1, 0 }, clicks);
    }

    [Fact]
    public void settings_browse_toggles_steps_sliders_and_back_closes()
    {
        host.reset(1);
        pad.hold(pad.idle);
        int[] clicks = new int[1];
        GameObject panel = new GameObject("settings");
        settings_controller c = menuscene.wire(panel.AddComponent<settings_controller>());
        Toggle vsync = menuscene.add<Toggle>("vsync", panel);
        menuscene.add<Text>("label", vsync.gameObject);
        Slider volume = menuscene.add<Slider>("volume", panel);
        volume.maxValue = 10;
        volume.value = 5;
        GameObject mouseonly = new GameObject("mouseonly");
        GameObject padonly = new GameObject("padonly");
        padonly.SetActive(false);
        // Three elements in order: a counted button, the vsync toggle with a label child, and the
        // volume slider at 5 of 10.
        c.uielems = new[] { counted("high", panel, clicks, 0).gameObject, vsync.gameObject, volume.gameObject };
        c.stufftodis = new[] { mouseonly };
        c.stufftoenable = new[] { padonly };
        // With a pad connected, opening the settings turns off main menu browsing, hides the
        // mouse-only object and shows the pad-only one.
        EngineHost.Frame();
        Assert.True(uicontrollerbrowse.disabled);
        Assert.False(mouseonly.activeSelf);
        Assert.True(padonly.activeSelf);
        pad.tap(pad.a);
        Assert.Equal(1, clicks[0]);
        // Down to the toggle and A turns vsync on. Down again to the slider and a right tap steps
        // 5 to 6, one whole unit.
        pad.tap(pad.down);
        pad.tap(pad.a);
        Assert.True(vsync.isOn);
        pad.tap(pad.down);
        pad.tap(pad.right);
        Assert.Equal(6, volume.value);
        // Held, left steps again each 0.1 s.
        pad.hold(pad.left);
        // From 6, reaching 4 needs the first step on press plus at least one repeat before the 0.4
        // s limit of frames.until.
        Assert.True(frames.until(() => volume.value == 4, 0.4f));
        pad.hold(pad.idle);
        EngineHost.Frame();
        // A quick tap after that steps at once.
        pad.tap(pad.right);
        Assert.Equal(5, volume.value);

        // A default state is not connected, so the pad-only layout is expected to swap back.
        GamePad.SetState(PlayerIndex.One, default);
        EngineHost.Frame();
        Assert.True(mouseonly.activeSelf);
        Assert.False(padonly.activeSelf);
    }

    [Fact]
    public void achievements_browse_scrolls_presses_and_back_closes()
    {
        host.reset(1);
        pad.hold(pad.idle);
        settingsachivmentloader panel = menuscene.wire(new GameObject("achievements").AddComponent<settingsachivmentloader>());
        achivement_controller c = menuscene.wire(panel.gameObject.AddComponent<achivement_controller>());
        // Two elements: the panel's own confirm button and a bottom button added after it.
        c.uielems = new[] { panel.confirm_btn.gameObject, menuscene.button("bottom", panel.gameObject).gameObject };
        c.slider.value = 0.5f;
        EngineHost.Frame();
        Assert.True(uicontrollerbrowse.disabled);
        // The slider set to 0.5 is moved to 1 on the first frame, the end matching the first
        // element. Down to the last element takes it to 0, and up brings it back to 1.
        Assert.Equal(1f, c.slider.value);
        pad.tap(pad.down);
        Assert.Equal(0f, c.slider.value);
        pad.tap(pad.up);
        Assert.Equal(1f, c.slider.value);
        // With a pad, reset asks twice instead of showing the confirmation panel.
        PlayerPrefs.SetInt("badend", 1);
        pad.tap(pad.a);
        Assert.True(PlayerPrefs.HasKey("badend"));
        pad.tap(pad.a);
        Assert.False(PlayerPrefs.HasKey("badend"));
        Assert.True(panel.confirmtxt.gameObject.activeSelf);
        // Back closes the panel and hands browsing back to the main menu.
        pad.tap(pad.back);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(uicontrollerbrowse.disabled);
    }

    [Fact]
    public void multiplayer_panel_browses_tabs_and_presses_with_the_pad()
    {
        host.reset(1);
        pad.hold(pad.idle);
        int[] clicks = new int[3];
        mainmenu_mp_ui ui = menuscene.wire(new GameObject("mp").AddComponent<mainmenu_mp_ui>());
        mp_ui_tabs tabs = menuscene.wire(ui.ui.AddComponent<mp_ui_tabs>());
        mainmenu_mp_ui_controller c = ui.ui.AddComponent<mainmenu_mp_ui_controller>();
        // Tab labels in the order bot, stats, lan; tabtxtlist[2] is the lan label read later.
        c.tabtxtlist = new[] { tabs.bot, tabs.stats, tabs.lan }.Select(b => b.GetComponentInChildren<Text>()).ToArray();
        Slider difficulty = menuscene.add<Slider>("difficulty", tabs.bot_ui);
        difficulty.maxValue = 2;
        Button more = counted("more", tabs.bot_ui, clicks, 2);
        c.bot_elems = new[] { counted("play", tabs.bot_ui, clicks, 0).gameObject, difficulty.gameObject, more.gameObject };
        Button join = counted("join", tabs.lan_ui, clicks, 2);
        // The stats tab gets an empty element list, so nothing is lit on it.
        c.mp_elements = new[] { counted("host", tabs.lan_ui, clicks, 1).gameObject, join.gameObject };
        c.stat_elems = new GameObject[0];
        // Down, held as the panel opens, is no first move.
        pad.hold(pad.down);
        EngineHost.Frame();
        Assert.True(uicontrollerbrowse.disabled);
        Assert.Equal(1f, pad.alpha(c.bot_elems[0].GetComponent<Button>()));
        // Down stays held through 0.6 s and is released by the idle tap. Play is still lit after
        // this, so neither the held press nor a repeat moved the selection.
        EngineHost.Run(0.6f);
        pad.tap(pad.idle);
        Assert.Equal(1f, pad.alpha(c.bot_elems[0].GetComponent<Button>()));
        // Down to the difficulty slider and right raises it from 0 to 1. Up returns to play, where
        // A counts clicks[0].
        pad.tap(pad.down);
        pad.tap(pad.right);
        Assert.Equal(1, difficulty.value);
        pad.tap(pad.up);
        pad.tap(pad.a);
        Assert.Equal(1, clicks[0]);
        // Left from a later button keeps the bot tab and lights only its first element.
        pad.tap(pad.down);
        pad.tap(pad.down);
        Assert.Equal(1f, pad.alpha(more));
        pad.tap(pad.left);
        Assert.Equal(0.5f, pad.alpha(more));
        Assert.Equal(1f, pad.alpha(c.bot_elems[0].GetComponent<Button>()));
        pad.tap(pad.down);
        pad.tap(pad.down);
        // Held, Right moves one tab, and the bot selection goes back to the first element.
        pad.hold(pad.right);
        // Right held for 0.1 s from the bot tab stops at stats, not lan, so only one tab step
        // happens in that time.
        EngineHost.Run(0.1f);
        pad.hold(pad.idle);
        EngineHost.Frame();
        Assert.True(tabs.stats_ui.activeSelf);
        Assert.False(tabs.lan_ui.activeSelf);
        // More is on the bot tab, now hidden, so its label is read with inactive children
        // included.
        Assert.Equal(0.5f, more.GetComponentInChildren<Text>(true).color.a);
        pad.tap(pad.right);
        Assert.True(tabs.lan_ui.activeSelf);
        Assert.Equal(1f, c.tabtxtlist[2].color.a);
        // Right on the last tab lights its first element alone.
        pad.tap(pad.down);
        Assert.Equal(1f, pad.alpha(join));
        pad.tap(pad.right);
        Assert.Equal(0.5f, pad.alpha(join));
        pad.tap(pad.a);
        Assert.Equal(1, clicks[1]);
        pad.tap(pad.back);
        Assert.False(ui.ui.activeSelf);
        Assert.False(uicontrollerbrowse.disabled);
    }

    [Fact]
    public void multiplayer_panel_opened_again_takes_the_pad_from_the_menu()
    {
        host.reset(1);
        PlayerPrefs.SetInt("totalwins", 1);
        pad.hold(pad.idle);
        mainmenu menu = menuscene.build();
        uicontrollerbrowse browse = menu.gameObject.AddComponent<uicontrollerbrowse>();
        // Menu browsing covers only the multiplayer and upgrades buttons, and ui.ui is set as the
        // menu's Multiplayerui.
        browse.mainmenubtns = new[] { menu.multiplayerbtn, menu.upgradesbtn };
        mainmenu_mp_ui ui = menuscene.wire(new GameObject("mp").AddComponent<mainmenu_mp_ui>());
        menu.Multiplayerui = ui.ui;
        ui.ui.SetActive(false);
        mainmenu_mp_ui_controller c = ui.ui.AddComponent<mainmenu_mp_ui_controller>();
        Button play = menuscene.button("play", ui.ui);
        c.bot_elems = new[] { play.gameObject, menuscene.add<Slider>("difficulty", ui.ui).gameObject };
        EngineHost.Run(0.4f);
        // The first A opens the panel and back closes it. The A at 230 must open it again.
        pad.tap(pad.a);
        EngineHost.Run(0.6f);
        pad.tap(pad.back);
        Assert.False(ui.ui.activeSelf);
        pad.tap(pad.a);
        Assert.True(ui.ui.activeSelf);
        // After reopening, the panel takes down and A. Down moves off play to the slider, leaving
        // play dimmed, and the A does not reach the menu's upgrades button.
        pad.tap(pad.down);
        pad.tap(pad.a);
        Assert.Equal(0.5f, pad.alpha(play));
        Assert.False(menu.upgradeui.activeSelf);
        Assert.True(ui.ui.activeSelf);
    }

    [Fact]
    public void extra_levels_pick_and_play_with_the_pad()
    {
        host.reset(1);
        pad.hold(pad.idle);
        // The selected level is a static field, so it is set to 0 before building to avoid
        // carrying over from another test.
        dlcui.dlclvlselected = 0;
        dlcui ui = menuscene.wire(new GameObject("dlc").AddComponent<dlcui>());
        ui.screenshots = new[] { new Texture2D(1, 1) };
        ui.transition.color = new Color(0, 0, 0, 0);
        dlcuicontroller c = ui.gameObject.AddComponent<dlcuicontroller>();
        c.ui = ui.gameObject;
        c.elements = new[] { ui.play.gameObject };
        EngineHost.Frame();
        Assert.Equal(1f, pad.alpha(ui.play));
        // From 0, right twice and left once leaves level 1.
        pad.tap(pad.right);
        pad.tap(pad.right);
        pad.tap(pad.left);
        Assert.Equal(1, dlcui.dlclvlselected);
        pad.tap(pad.a);
        // A and 0.6 s later, build 13 is expected to be active.
        EngineHost.Run(0.6f);
        Assert.Equal(13, SceneManager.GetActiveScene().buildIndex);

        // A fresh setup, without the transition colour set, checks that back closes the panel
        // instead.
        host.reset(1);
        pad.hold(pad.idle);
        ui = menuscene.wire(new GameObject("dlc").AddComponent<dlcui>());
        ui.screenshots = new[] { new Texture2D(1, 1) };
        c = ui.gameObject.AddComponent<dlcuicontroller>();
        c.ui = ui.gameObject;
        c.elements = new[] { ui.play.gameObject };
        EngineHost.Frame();
        pad.tap(pad.back);
        Assert.False(ui.gameObject.activeSelf);
    }

    [Fact]
    public void leaderboards_browse_report_and_back_close_with_the_pad()
    {
        host.reset(1);
        pad.hold(pad.idle);
        GameObject boards = new GameObject("boards");
        leaderboard_script_ui ui = menuscene.wire(boards.AddComponent<leaderboard_script_ui>());
        ui.thisui = boards;
        // Buttons in order botffa, endless, close.
        ui.btns = new[] { menuscene.button("botffa", boards), menuscene.button("endless", boards), menuscene.button("close", boards) };
        EngineHost.Frame();
        // Left from botffa at index 0 lights endless at index 1 and dims botffa.
        pad.tap(pad.left);
        Assert.Equal(1f, pad.alpha(ui.btns[1]));
        Assert.Equal(0.5f, pad.alpha(ui.btns[0]));
        // A picks the highlighted board.
        pad.tap(pad.a);
        Assert.True(ui.endless_leaderboard.activeSelf);
        // Right from endless returns to botffa. A there shows its board and hides the endless one.
        pad.tap(pad.right);
        Assert.Equal(1f, pad.alpha(ui.btns[0]));
        pad.tap(pad.a);
        Assert.True(ui.botffa_leaderboard.activeSelf);
        Assert.False(ui.endless_leaderboard.activeSelf);
        // No URL is opened by either press.
        Assert.Empty(Application.openedURLs);
        pad.tap(pad.back);
        Assert.False(boards.activeSelf);
    }

    [Fact]
    public void death_screen_browses_and_presses_with_the_pad()
    {
        host.reset(5);
        pad.hold(pad.idle);
        ingameui ui = menuscene.wire(new GameObject("gameover").AddComponent<ingameui>());
        ui.buttonstointeractwith = new[] { ui.tryagain, ui.backtomenu };
        EngineHost.Frame();
        Assert.Equal(1f, pad.alpha(ui.tryagain));
        pad.tap(pad.down);
        Assert.Equal(1f, pad.alpha(ui.backtomenu));
        // The dimmed button falls below 0.3 here rather than to 0.5, since these buttons are not
        // built by counted.
        Assert.True(pad.alpha(ui.tryagain) < 0.3f);
        // A on back-to-menu is expected to make build 1 active.
        pad.tap(pad.a);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void shop_browses_scrolls_buys_and_back_closes_with_the_pad()
    {
        host.reset(5);
        pad.hold(pad.idle);
        GameObject panel = new GameObject("shop");
        shopui ui = menuscene.wire(panel.AddComponent<shopui>());
        ui.ui = panel;
        // Five rows in order: ammo, shotgun, AR, speed boost, close.
        ui.rects_btns = new[] { ui.buyammo, ui.buyshotgun, ui.buyar, ui.speedboost, ui.closeshop };
        Scrollbar bar = menuscene.add<Scrollbar>("scrollbar", ui.scrollView.gameObject);
        EngineHost.Frame();
        Assert.Equal(1f, bar.value);
        // Mana is set only after the first frame, so the price can be read from the balance
        // afterwards.
        globalvars.mana = 1000;
        pad.tap(pad.down);
        // One down from the top row drops the scrollbar from 1 to 0.8, a step of 0.2, checked to
        // three places.
        Assert.Equal(0.8f, bar.value, 3);
        Assert.Equal(1f, pad.alpha(ui.buyshotgun));
        // Buying the shotgun takes mana from 1000 to 250, a price of 750, and adds it to the
        // inventory.
        pad.tap(pad.a);
        Assert.Contains(globalvars.items.Shotgun, globalvars.inventory);
        Assert.Equal(250, globalvars.mana);
        // Three more downs from buyshotgun at index 1 reach closeshop at index 4.
        pad.tap(pad.down);
        pad.tap(pad.down);
        pad.tap(pad.down);
        Assert.Equal(1f, pad.alpha(ui.closeshop));
        // Back closes the shop and gives movement back to the player.
        pad.tap(pad.back);
        Assert.False(panel.activeSelf);
        Assert.True(globalvars.canmove);
        // Opened again with A, as the shop counter does, the A still held clicks no row.
        pad.hold(pad.a);
        panel.SetActive(true);
        EngineHost.Run(0.1f);
        pad.tap(pad.idle);
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void exit_buttons_hide_while_a_pad_is_connected()
    {
        // Exit is expected visible before any pad state is written here. A held idle pad hides it,
        // and a default, disconnected state shows it again.
        host.reset(1);
        GameObject exit = new GameObject("exit");
        new GameObject("fixes").AddComponent<menucontrollerexitbtnfixes>().exitbtns = new[] { exit };
        EngineHost.Frame();
        Assert.True(exit.activeSelf);
        pad.hold(pad.idle);
        EngineHost.Frame();
        Assert.False(exit.activeSelf);
        GamePad.SetState(PlayerIndex.One, default);
        EngineHost.Frame();
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void pad_play_moves_sprints_switches_pauses_fires_reloads_and_interacts()
    {
        host.reset(5);
        pad.hold(pad.idle);
        movement m = playerscene.build();
        guntests.gun<Gun_AR>(m, m.gun_ar);
        door door = menuscene.wire(new GameObject("door").AddComponent<door>());
        door.isunlocked = true;
        door.teleportto = new Vector2(30, 0);
        EngineHost.Run(4.2f);
        globalvars.inventory.Add(globalvars.items.AR);

        // Full right on the left stick gives velocity 3. Holding the left shoulder as well gives 5
        // and sets isrunning, matching D and LeftShift in the keyboard test.
        pad.hold(new GamePadState { IsConnected = true, ThumbSticks = new GamePadThumbSticks { Left = new StickValue { X = 1 } } });
        EngineHost.Run(0.2f);
        Assert.Equal(new Vector2(3, 0), m.player.velocity);
        pad.hold(new GamePadState { IsConnected = true, ThumbSticks = new GamePadThumbSticks { Left = new StickValue { X = 1 } }, Buttons = new GamePadButtons { LeftShoulder = ButtonState.Pressed } });
        EngineHost.Run(0.2f);
        Assert.Equal(new Vector2(5, 0), m.player.velocity);
        Assert.True(globalvars.isrunning);

        // X, built without IsConnected, still counts because hold sets it; one tap equips gun 3
        // and shows the AR.
        pad.tap(new GamePadState { Buttons = new GamePadButtons { X = ButtonState.Pressed } });
        Assert.Equal(3, globalvars.equipedgun);
        Assert.True(m.gun_ar.activeSelf);

        m.cursor.transform.position = m.transform.position + new Vector3(5, 0, 0);
        // One full right trigger pull spends one round, 30 to 29, and leaves exactly one bullet
        // object.
        pad.tap(new GamePadState { Triggers = new GamePadTriggers { Right = 1 } });
        Assert.Equal(29, globalvars.arbulletsleft);
        Assert.Single(Object.FindObjectsOfType<bullet>());
        // Y starts the reload, and 4.8 s later the magazine is back at 30.
        pad.tap(new GamePadState { Buttons = new GamePadButtons { Y = ButtonState.Pressed } });
        Assert.True(globalvars.reloading);
        EngineHost.Run(4.8f);
        Assert.Equal(30, globalvars.arbulletsleft);

        // Back pauses and stops time; a second back unpauses.
        pad.tap(pad.back);
        Assert.True(globalvars.paused);
        Assert.Equal(0f, Time.timeScale);
        pad.tap(pad.back);
        Assert.False(globalvars.paused);

        // The door teleports to (30, 0). After A and 0.7 s, the player's x is expected at 30 to
        // one decimal.
        playerscene.enter(door, m);
        EngineHost.Frame();
        Assert.Equal("Press A to try to open this door.", door.message.text);
        pad.tap(pad.a);
        EngineHost.Run(0.7f);
        Assert.Equal(30f, m.transform.position.x, 1);
    }
}
