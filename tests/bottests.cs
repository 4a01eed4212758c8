/*
 * Plays bot free-for-all matches on the engine host and checks the results: a player and a bot are
 * built, simulated time is advanced with Frame and Run, and the tests read the bot's NavMeshAgent,
 * the live enemybullet objects, globalvars and encrypted PlayerPrefs. Each test starts with
 * host.reset(7), then sets the globalvars fields it depends on before any frame runs. The last
 * test chains matches, so what one match saves is what the next is checked against.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class bottests
{
    /// <summary>
    /// Builds the bullet template assigned to bot.bullet: tagged enemy_bullet, with a physics body,
    /// a 0.1 by 0.1 collider and an enemybullet script with its own sound source. The tests count
    /// live enemybullet objects to tell whether a bot fired.
    /// </summary>
    static GameObject enemyshot()
    {
        GameObject b = new GameObject("enemyshot") { tag = "enemy_bullet" };
        b.AddComponent<Rigidbody2D>();
        b.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        b.AddComponent<enemybullet>().sfx = menuscene.add<AudioSource>("sfx", b);
        return EngineHost.Prefab(b);
    }

    [Fact]
    public void bots_aim_fire_respawn_and_reward_the_player()
    {
        host.reset(7);
        globalvars.botdiff = 1;
        movement m = playerscene.build();
        on_botffa_load load = menuscene.wire(new GameObject("load").AddComponent<on_botffa_load>());
        BOTFFA_AI bot = bots.build(new Vector3(3, 0, 0));
        bot.bullet = enemyshot();
        bot.zombieghost = EngineHost.Prefab(new GameObject("botghost"));
        bot.sp = bot.gun.GetComponent<SpriteRenderer>();
        EngineHost.Frame();
        // After one frame with the loader in the scene, the inventory must hold exactly AR, Glock
        // and Shotgun in that order, and shooting must be allowed.
        Assert.Equal(new[] { globalvars.items.AR, globalvars.items.Glock, globalvars.items.Shotgun }, globalvars.inventory);
        Assert.True(globalvars.canshoot);
        EngineHost.Run(1.3f);
        NavMeshAgent agent = bot.GetComponent<NavMeshAgent>();
        // After 1.3 seconds with nothing in the way, there is at least one enemy shot, the agent
        // is heading for the player's position, and the gun sprite is flipped on Y.
        Assert.NotEmpty(Object.FindObjectsOfType<enemybullet>());
        Assert.Equal(m.transform.position, agent.destination);
        Assert.True(bot.sp.flipY);

        // A wall between them: no more shots, the bot wanders to a node and keeps to it.
        bot.nodes = new[] { bot.nodes[0], new GameObject("node").transform };
        bot.nodes[1].position = new Vector3(20, 0, 0);
        bot.transform.position = new Vector3(6, 0, 0);
        // Old shots are removed so that the empty check below only sees shots fired after the wall
        // is placed.
        foreach (enemybullet b in Object.FindObjectsOfType<enemybullet>())
        {
            Object.Destroy(b.gameObject);
        }
        playerscene.tagged("wall", "wall", new Vector3(3, 0, 0)).GetComponent<BoxCollider2D>().size = new Vector2(1, 10);
        EngineHost.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<enemybullet>());
        Vector3 node = agent.destination;
        Assert.Contains(node, bot.nodes.Select(n => n.position));
        // Returning false means the destination stayed on the same node for the whole 0.3 seconds.
        Assert.False(frames.until(() => agent.destination != node, 0.3f));

        globalvars.health = 50;
        globalvars.stamina = 0.5f;
        globalvars.totalammo = 30;
        GameObject shot = playerscene.tagged("bullet", "bullet", new Vector3(0, 50, 0));
        for (int i = 0; i < 5; i++)
        {
            playerscene.hit(bot, "OnCollisionEnter2D", shot);
        }
        // Five bullet hits kill the bot, which is moved back to (-10, 0, 0). The player is
        // rewarded: ammo goes from 30 to 60, health from 50 to 70 and stamina from 0.5 to 0.7. The
        // score must fall between 101 and 124 inclusive.
        Assert.Equal(new Vector3(-10, 0, 0), bot.transform.position);
        Assert.InRange(globalvars.ffascore, 101, 124);
        Assert.Equal(60, globalvars.totalammo);
        Assert.Equal(70, globalvars.health);
        Assert.Equal(0.7f, globalvars.stamina, 3);
        Assert.Equal(1, globalvars.mp_enemieskilled);
        // The kill total is saved encrypted with globalvars.key, so it is read back through
        // DecryptString.
        Assert.Equal("1", Encryption.DecryptString(PlayerPrefs.GetString("mp_totalkills"), globalvars.key));

        // A katana hit kills at once: the bot is back at its spawn point.
        bot.transform.position = new Vector3(3, 0, 0);
        playerscene.hit(bot, "OnCollisionEnter2D", playerscene.tagged("katana", "katanablade", new Vector3(0, 50, 0)));
        Assert.Equal(new Vector3(-10, 0, 0), bot.transform.position);

        // With no one else in the match, the bot wanders to its node.
        host.reset(7);
        bot = bots.build(new Vector3(3, 0, 0));
        EngineHost.Run(0.1f);
        // No player is built after this reset, so the agent's destination is the bot's first node.
        Assert.Equal(bot.nodes[0].position, bot.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void easy_bots_neither_aim_nor_fire()
    {
        host.reset(7);
        globalvars.botdiff = 0;
        movement m = playerscene.build();
        BOTFFA_AI bot = bots.build(new Vector3(3, 0, 0));
        bot.bullet = enemyshot();
        bot.sp = bot.gun.GetComponent<SpriteRenderer>();
        EngineHost.Run(2f);
        Assert.Empty(Object.FindObjectsOfType<enemybullet>());
        Assert.False(bot.GetComponent<NavMeshAgent>().hasPath);
        GameObject shot = playerscene.tagged("bullet", "bullet", new Vector3(0, 50, 0));
        for (int i = 0; i < 5; i++)
        {
            playerscene.hit(bot, "OnCollisionEnter2D", shot);
        }
        // At difficulty 0, the same five hits leave no mp_totalkills entry in the preferences.
        Assert.False(PlayerPrefs.HasKey("mp_totalkills"));
    }

    [Fact]
    public void countdown_ends_the_match_and_the_end_screen_pays_out()
    {
        host.reset(7);
        new GameObject("playfab").AddComponent<playfabmanager>();
        countdown clock = menuscene.wire(new GameObject("clock").AddComponent<countdown>());
        clock.seconds_to_count_down = 62;
        ffaendgameui_script end = menuscene.wire(clock.endui.AddComponent<ffaendgameui_script>());
        menuscene.add<RawImage>("fade", end.gameObject);
        // The end screen starts hidden, so the test can check that the countdown shows it.
        clock.endui.SetActive(false);
        globalvars.ffascore = 1000;
        globalvars.mp_enemieskilled = 8;
        EngineHost.Run(1.1f);
        // 62 seconds minus the 1 whole second that has passed leaves 61, which is shown as 1:01.
        Assert.Equal("1:01", clock.countdown_txt.text);
        EngineHost.Run(64f);
        Assert.True(globalvars.botmatchend);
        Assert.Equal("0:00", clock.countdown_txt.text);
        // 65.1 seconds in total have now passed the 62-second limit, so the match has ended and
        // the experience earned equals the score of 1000.
        Assert.Equal(1000, globalvars.mp_exp);
        EngineHost.Frame();
        Assert.True(clock.endui.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("8", end.enemies_killed.text);
        Assert.Equal("1000", Encryption.DecryptString(PlayerPrefs.GetString("mp_exp"), globalvars.key));
        Assert.Equal(1000, playerscene.posted("bot_ffa_highest_score"));
        end.return_to_lobby.onClick.Invoke();
        EngineHost.Run(1.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // With a pad, the experience counts 1.4 times; on difficulty 0 none is given.
        host.reset(7);
        PlayerPrefs.SetString("mp_exp", Encryption.EncryptString("1000", globalvars.key));
        XInputDotNetPure.GamePad.SetState(XInputDotNetPure.PlayerIndex.One, new XInputDotNetPure.GamePadState { IsConnected = true });
        globalvars.mp_exp = 500;
        end = menuscene.wire(new GameObject("end").AddComponent<ffaendgameui_script>());
        EngineHost.Frame();
        // The pad is set as connected before the end screen's first frame. The saved 1000 plus 500
        // times 1.4 gives 1700.
        Assert.Equal("1700", Encryption.DecryptString(PlayerPrefs.GetString("mp_exp"), globalvars.key));

        // A normal match gives 238; an easy match after it adds nothing to the saved experience.
        host.reset(7);
        end = match(238);
        end.return_to_lobby.onClick.Invoke();
        EngineHost.Run(1.1f);
        // The bot menu's play button starts the second match. Its slider is left at whatever value
        // it starts with.
        botui_play play = new GameObject("bots").AddComponent<botui_play>();
        play.slider = menuscene.add<Slider>("difficulty", play.gameObject);
        play.play = menuscene.button("play", play.gameObject);
        EngineHost.Frame();
        play.play.onClick.Invoke();
        EngineHost.Frame();
        match(300);
        // The match scored 300, but the global experience is 0 and the saved value is still the
        // 238 from the first match.
        Assert.Equal(0, globalvars.mp_exp);
        Assert.Equal("238", Encryption.DecryptString(PlayerPrefs.GetString("mp_exp"), globalvars.key));
    }

    /// <summary>A one-second match scoring that much, through its countdown to the end screen.</summary>
    static ffaendgameui_script match(int score)
    {
        countdown clock = menuscene.wire(new GameObject("clock").AddComponent<countdown>());
        clock.seconds_to_count_down = 1;
        ffaendgameui_script end = menuscene.wire(clock.endui.AddComponent<ffaendgameui_script>());
        clock.endui.SetActive(false);
        globalvars.ffascore = score;
        // 1.2 seconds runs past the one-second countdown. The extra Frame is needed because, as in
        // the first test, the end screen only becomes active one frame after the match ends.
        EngineHost.Run(1.2f);
        EngineHost.Frame();
        Assert.True(clock.endui.activeSelf);
        return end;
    }
}
