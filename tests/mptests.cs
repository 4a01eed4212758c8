/*
 * Tests the multiplayer menus: the tab panel and how it closes, the stats panel reading what a bot
 * match saved, the bot difficulty setup, the LAN finder with its quick join over UDP, and the
 * leaderboards with login, posting and listing. Network steps run through waitfor, which sleeps 20
 * ms of real time between frames so that packets on the loopback have time to arrive. quickjoin
 * plays the other player from a UdpClient on a loopback port of its own, sends to the finder's
 * port 5005 and reads the reply. The leaderboard test fills PlayFabClientAPI with other players
 * before anyone logs in.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class mptests
{
    [Fact]
    public void multiplayer_panel_tabs_close_and_go_to_the_lobby()
    {
        host.reset(1);
        mainmenu_mp_ui panel = menuscene.wire(new GameObject("mp").AddComponent<mainmenu_mp_ui>());
        mp_ui_tabs tabs = menuscene.wire(panel.ui.AddComponent<mp_ui_tabs>());
        EngineHost.Frame();
        // Each tab shows its own panel and hides the others, and its label goes to full alpha
        // while the other labels sit at 0.5.
        tabs.lan.onClick.Invoke();
        Assert.True(tabs.lan_ui.activeSelf);
        Assert.False(tabs.bot_ui.activeSelf || tabs.stats_ui.activeSelf);
        Assert.Equal(1f, tabs.lan.GetComponentInChildren<Text>().color.a);
        Assert.Equal(0.5f, tabs.bot.GetComponentInChildren<Text>().color.a);
        tabs.stats.onClick.Invoke();
        Assert.True(tabs.stats_ui.activeSelf);
        Assert.False(tabs.lan_ui.activeSelf);

        // The panel closes both through its hide button and through Escape.
        panel.hideui.onClick.Invoke();
        Assert.False(panel.ui.activeSelf);
        panel.ui.SetActive(true);
        EngineHost.Tap(KeyCode.Escape);
        Assert.False(panel.ui.activeSelf);
        panel.clickevents(2);
        EngineHost.Frame();
        Assert.Equal(scenes.MP_LOBBY, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void player_stats_show_what_deaths_kills_and_matches_saved()
    {
        host.reset(7);
        movement m = playerscene.build();
        BOTFFA_AI bot = bots.build(new Vector3(30, 0, 0));
        EngineHost.Run(4.2f);
        // Two deaths by bot bullets, through movement's own path.
        for (int i = 0; i < 2; i++)
        {
            // Health is put back to 20 before each enemy bullet so that every hit ends in a death,
            // giving 2 deaths.
            globalvars.health = 20;
            playerscene.hit(m, "OnCollisionEnter2D", playerscene.tagged("shot", "enemy_bullet", Vector3.zero));
        }
        // Three bot kills, five player bullets each.
        for (int i = 0; i < 15; i++)
        {
            playerscene.hit(bot, "OnCollisionEnter2D", playerscene.tagged("bullet", "bullet", Vector3.zero));
        }
        // An end screen that gives 25000 experience.
        globalvars.mp_exp = 25000;
        menuscene.wire(new GameObject("end").AddComponent<ffaendgameui_script>());
        EngineHost.Frame();

        // EngineHost.Reset keeps the saved stats for the panel to read: 25000 experience falls in
        // the Copper band from 20000 to 40000, and the K/D is 3 kills over 2 deaths, or 1.5.
        EngineHost.Reset(1);
        mp_stats stats = menuscene.wire(new GameObject("stats").AddComponent<mp_stats>());
        stats.rank_textures = Enumerable.Range(0, 7).Select(i => new Texture2D(1, 1)).ToArray();
        EngineHost.Frame();
        Assert.Equal("Copper", stats.rank.text);
        Assert.Equal(20000, stats.experience_val.minValue);
        Assert.Equal(40000, stats.experience_val.maxValue);
        Assert.Equal(25000, stats.experience_val.value);
        Assert.Equal("experience : 25000", stats.experience.text);
        Assert.Equal("K/D: 1.5", stats.kd.text);
    }

    [Fact]
    public void bot_match_setup_names_the_difficulty_and_plays()
    {
        host.reset(1);
        GameObject panel = new GameObject("bots");
        bot_difficulty_selector selector = menuscene.wire(panel.AddComponent<bot_difficulty_selector>());
        // The slider runs from 0 to 2, with 1 named normal and 2 named hard, and the label updates
        // on the value change without waiting for a frame.
        selector.diffslider.maxValue = 2;
        selector.diffslider.value = 1;
        botui_play play = panel.AddComponent<botui_play>();
        play.slider = selector.diffslider;
        play.play = menuscene.button("play", panel);
        EngineHost.Frame();
        Assert.Equal("Selected difficulty : normal", selector.difficulty_text.text);
        selector.diffslider.value = 2;
        Assert.Equal("Selected difficulty : hard", selector.difficulty_text.text);
        // Play stores the slider value in botdiff and loads the bot match at build index 7.
        play.play.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal(2, globalvars.botdiff);
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Quick join, with another player's finder on this machine's loopback (its own port, as on
    /// another machine): this finder's own probes find no host, a malformed packet is passed over,
    /// the other's probe gets a reply, and the other's reply takes this finder to the lobby.
    /// </summary>
    static void quickjoin(online_ffa_ui lan)
    {
        lan.QuickJoin.onClick.Invoke();
        using UdpClient other = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        // The finder listens on loopback port 5005, and the other client binds port 0 so that it
        // gets a free port of its own.
        IPEndPoint finder = new IPEndPoint(IPAddress.Loopback, 5005);
        // No host answers, so after 25 frames of its own probes the finder still has an empty
        // mp_lan_ip and the scene is still the menu.
        Assert.False(waitfor(() => globalvars.mp_lan_ip != "", 25));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The malformed packet goes first; the finder must pass over it and still answer the type
        // 0 probe that follows.
        foreach (string packet in new[] { "{ not a packet", JsonConvert.SerializeObject(new online_ffa_ui.jsonpacket { type = 0, username = "other" }) })
        {
            // Using packet.Length as the byte count works because these strings are ASCII, one
            // byte per character.
            other.Send(Encoding.ASCII.GetBytes(packet), packet.Length, finder);
        }
        var reply = other.ReceiveAsync();
        // 250 frames of 20 ms give the reply up to about 5 s to arrive.
        Assert.True(waitfor(() => reply.IsCompleted, 250));
        online_ffa_ui.jsonpacket answer = JsonConvert.DeserializeObject<online_ffa_ui.jsonpacket>(Encoding.ASCII.GetString(reply.Result.Buffer));
        Assert.Equal(1, answer.type);
        Assert.StartsWith(Environment.UserName + "_", answer.username);
        string found = JsonConvert.SerializeObject(new online_ffa_ui.jsonpacket { type = 1, username = "other" });
        other.Send(Encoding.ASCII.GetBytes(found), found.Length, finder);
        Assert.True(waitfor(() => SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY, 250));
        Assert.Equal("127.0.0.1", globalvars.mp_lan_ip);
    }

    /// <summary>Runs frames 20 ms of real time apart, as the network needs, until the condition holds.</summary>
    static bool waitfor(Func<bool> condition, int frames)
    {
        // The condition is checked before each frame and once more after the loop, so this returns
        // true as soon as it holds and false only after all the frames have run.
        for (int i = 0; i < frames && !condition(); i++)
        {
            Thread.Sleep(20);
            EngineHost.Frame();
        }
        return condition();
    }

    [Fact]
    public void lan_finder_saves_a_name_hosts_opens_the_guide_and_quick_joins_another_player()
    {
        host.reset(1);
        // The log is deleted first, so if it exists later, the guide was opened during this test.
        File.Delete(host.openlog);
        // The search range is set so that the loopback address lies inside it.
        globalvars.mp_lan_range = "127.0";
        online_ffa_ui lan = menuscene.wire(new GameObject("lan").AddComponent<online_ffa_ui>());
        EngineHost.Frame();
        // The first start makes a name from the user name and an underscore and saves it; a second
        // finder keeps a saved name, even one edited since.
        string name = PlayerPrefs.GetString("username");
        Assert.StartsWith(Environment.UserName + "_", name);
        PlayerPrefs.SetString("username", name + "x");
        menuscene.wire(new GameObject("again").AddComponent<online_ffa_ui>());
        EngineHost.Frame();
        Assert.Equal(name + "x", PlayerPrefs.GetString("username"));

        // On this host, the program that opens the guide writes the path it was given into
        // host.openlog; quick join runs meanwhile, and the log is then polled for up to 2 s.
        lan.ShowTutorial.onClick.Invoke();
        quickjoin(lan);
        for (int i = 0; i < 100 && !File.Exists(host.openlog); i++)
        {
            Thread.Sleep(20);
        }
        Assert.Equal(globalvars.mp_tutorial_path, File.ReadAllText(host.openlog).Trim());

        // Back in the menu, a second quick join finds the other player again.
        EngineHost.Reset(1);
        menuscene.build();
        lan = menuscene.wire(new GameObject("lan").AddComponent<online_ffa_ui>());
        EngineHost.Frame();
        quickjoin(lan);

        EngineHost.Reset(1);
        lan = menuscene.wire(new GameObject("lan").AddComponent<online_ffa_ui>());
        EngineHost.Frame();
        // Hosting sets mp_lan_ip to the word host rather than an address and goes straight to the
        // lobby.
        lan.Host.onClick.Invoke();
        EngineHost.Frame();
        Assert.Equal("host", globalvars.mp_lan_ip);
        Assert.Equal(scenes.MP_LOBBY, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void leaderboards_log_in_name_the_player_post_and_list_scores()
    {
        host.reset(1);
        // Three players hold bot_ffa_highest_score, one of them with no display name, and one
        // player holding another statistic already uses the name taken.
        PlayFabClientAPI.AddPlayer("other-1", "bob", "bot_ffa_highest_score", 900);
        PlayFabClientAPI.AddPlayer("other-2", "carol", "bot_ffa_highest_score", 700);
        PlayFabClientAPI.AddPlayer("other-4", null, "bot_ffa_highest_score", 600);
        PlayFabClientAPI.AddPlayer("other-3", "taken", "endless_mode_totalkill", 3);
        playfabmanager manager = new GameObject("playfab").AddComponent<playfabmanager>();
        leaderboards_ui ui = menuscene.wire(new GameObject("leaderboards").AddComponent<leaderboards_ui>());
        ui.leaderboards.SetActive(false);
        ui.openleaderboard.gameObject.SetActive(false);
        EngineHost.Frame();
        Assert.Null(globalvars.username);

        // Both ab and taken are refused, and the login button stays up.
        foreach (string refused in new[] { "ab", "taken" })
        {
            ui.name.text = refused;
            ui.login.onClick.Invoke();
            Assert.True(ui.login.gameObject.activeSelf);
        }
        ui.name.text = "tester";
        ui.login.onClick.Invoke();
        Assert.Equal("tester", globalvars.username);
        Assert.False(ui.login.gameObject.activeSelf || ui.name.gameObject.activeSelf);
        Assert.True(ui.openleaderboard.gameObject.activeSelf);
        ui.openleaderboard.onClick.Invoke();
        Assert.True(ui.leaderboards.activeSelf);

        // Posting 800 places tester between bob at 900 and carol at 700.
        manager.sendleaderboard(800, 0);
        leaderboard_loader loader = new GameObject("board").AddComponent<leaderboard_loader>();
        loader.leaderboard_data = Enumerable.Range(0, 4).Select(i => menuscene.add<Text>("line" + i, loader.gameObject)).ToArray();
        leaderboard_script_ui board = menuscene.wire(ui.leaderboards.AddComponent<leaderboard_script_ui>());
        board.thisui = ui.leaderboards;
        board.btns = new[] { menuscene.button("botffa", ui.leaderboards), menuscene.button("endless", ui.leaderboards), menuscene.button("close", ui.leaderboards) };
        EngineHost.Frame();
        string[] lines = loader.leaderboard_data.Select(t => t.text).ToArray();
        // Each line reads position : name (something) : score; the player with no name shows an
        // empty name, hence the two spaces.
        Assert.Matches(@"^1 : bob \(.*\) : 900$", lines[0]);
        Assert.Matches(@"^2 : tester \(.*\) : 800$", lines[1]);
        Assert.Matches(@"^3 : carol \(.*\) : 700$", lines[2]);
        Assert.Matches(@"^4 :  \(.*\) : 600$", lines[3]);

        board.btns[1].onClick.Invoke();
        Assert.True(board.endless_leaderboard.activeSelf);
        Assert.False(board.botffa_leaderboard.activeSelf);
        board.report.onClick.Invoke();
        Assert.StartsWith("mailto:", Application.openedURLs.Single());

        // With no network the controls hide and the error shows.
        host.reset(1);
        // With no network, the panel hides every control and shows the error on its first frame.
        Application.internetReachability = NetworkReachability.NotReachable;
        ui = menuscene.wire(new GameObject("leaderboards").AddComponent<leaderboards_ui>());
        ui.err.gameObject.SetActive(false);
        EngineHost.Frame();
        Assert.False(ui.login.gameObject.activeSelf || ui.name.gameObject.activeSelf || ui.openleaderboard.gameObject.activeSelf);
        Assert.True(ui.err.gameObject.activeSelf);

        // With the network back, the panel shown again lets the player log in.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        new GameObject("playfab").AddComponent<playfabmanager>();
        // host.reset emptied the world, so a new playfabmanager is added; turning the panel off
        // and on again then makes it see the network and offer the login.
        ui.gameObject.SetActive(false);
        ui.gameObject.SetActive(true);
        EngineHost.Frame();
        Assert.True(ui.login.gameObject.activeSelf && ui.name.gameObject.activeSelf);
        Assert.False(ui.err.gameObject.activeSelf);
        ui.name.text = "tester";
        ui.login.onClick.Invoke();
        Assert.Equal("tester", globalvars.username);
    }
}

public static class bots
{
    /// <summary>A bot as the bot match holds it: tagged bot, with its agent, box, gun, muzzle and a spawn point at (-10, 0).</summary>
    public static BOTFFA_AI build(Vector3 position)
    {
        // The bot is placed under a holder object of its own.
        GameObject holder = new GameObject("bots");
        GameObject g = new GameObject("bot") { tag = "bot" };
        g.transform.SetParent(holder.transform);
        g.transform.position = position;
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<UnityEngine.AI.NavMeshAgent>();
        BOTFFA_AI bot = menuscene.wire(g.AddComponent<BOTFFA_AI>());
        bot.gun.AddComponent<SpriteRenderer>();
        // The muzzle is parented to the gun, 0.6 units along the gun's x axis.
        bot.bulspawn.transform.SetParent(bot.gun.transform);
        bot.bulspawn.transform.localPosition = new Vector3(0.6f, 0, 0);
        GameObject spawn = new GameObject("botspawn");
        spawn.transform.position = new Vector3(-10, 0, 0);
        bot.spawnpoints = new[] { spawn };
        // The single spawn point also serves as the only path node.
        bot.nodes = new[] { spawn.transform };
        return bot;
    }
}
