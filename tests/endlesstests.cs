/*
 * Exercises endless mode through the simulated clock: wave spawning, the tutorial pause, zombie
 * chasing and killing, mana and kill counts, the shop, the mystery box and the exit door. The
 * helpers build a zombie template, a shop panel with its trigger, and seeds for the random item
 * pick. The tests then drive them with contacts, hits and key taps, and read the static globalvars
 * for the outcome. Wave sizes and prices are checked through totals, for example mana before and
 * after a run of purchases.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class endlesstests
{
    /// <summary>
    /// The zombie template chases the player and patrols the given nodes. Its ghost template is an
    /// empty object.
    /// </summary>
    static GameObject zombieprefab(movement m, Transform[] nodes)
    {
        GameObject z = new GameObject("zombie") { tag = "enemy" };
        z.AddComponent<SpriteRenderer>();
        z.AddComponent<BoxCollider2D>();
        z.AddComponent<NavMeshAgent>();
        Endless_AI ai = z.AddComponent<Endless_AI>();
        ai.player = m.gameObject;
        ai.nodes = nodes;
        ai.isendless = true;
        ai.zombieghost = EngineHost.Prefab(new GameObject("zghost"));
        return EngineHost.Prefab(z);
    }

    /// <summary>
    /// Five bullet hits per zombie, the number the first test shows is needed: four leave it alive
    /// and the fifth kills it.
    /// </summary>
    static void killall(GameObject shot)
    {
        foreach (Endless_AI z in Object.FindObjectsOfType<Endless_AI>())
        {
            for (int i = 0; i < 5; i++)
            {
                playerscene.hit(z, "OnCollisionEnter2D", shot);
            }
        }
        EngineHost.Frame();
    }

    [Fact]
    public void endless_mode_tutorial_waves_zombies_timer_and_labels()
    {
        host.reset(5);
        movement m = playerscene.build();
        onendlessload load = menuscene.wire(new GameObject("load").AddComponent<onendlessload>());
        GameObject tutorial = load.newspapertutorialgui;
        menuscene.add<RawImage>("paper", tutorial).color = new Color(1, 1, 1, 0);
        newspaperui screen = menuscene.wire(tutorial.AddComponent<newspaperui>());
        screen.istutorial = true;
        screen.cursor = m.cursor;
        tutorial.SetActive(false);
        Transform[] nodes = { new GameObject("node1").transform, new GameObject("node2").transform };
        nodes[0].position = new Vector3(-20, 20, 0);
        nodes[1].position = new Vector3(-20, -20, 0);
        spawner waves = menuscene.wire(new GameObject("spawner").AddComponent<spawner>());
        waves.enemy = zombieprefab(m, nodes);
        waves.firstwave = true;
        waves.spawners = new[] { new GameObject("point1"), new GameObject("point2") };
        waves.spawners[0].transform.position = new Vector3(-30, 0, 0);
        waves.spawners[1].transform.position = new Vector3(30, 0, 0);
        new GameObject("timer").AddComponent<endlesstimer>();
        endlessstats labels = menuscene.wire(new GameObject("labels").AddComponent<endlessstats>());

        EngineHost.Frame();
        // Start and the first Update each put one zombie at every point.
        Assert.Equal(4, globalvars.zombiesleft);
        // After killing the zombie, the next wave follows once the counter reaches zero. The
        // counter then reads 4 at wave 2, 8 at wave 25 and 12 at wave 50.
        Assert.Equal(2, globalvars.wave);
        Assert.True(Object.FindObjectsOfType<Endless_AI>().All(z => z.transform.parent == waves.navmesh.transform));
        // After 2.1 seconds the tutorial paper is fully opaque, its sound has played once, and the
        // player and every agent are held still.
        EngineHost.Run(2.1f);
        Assert.True(tutorial.activeSelf);
        Assert.Equal(1f, screen.GetComponentInChildren<RawImage>().color.a);
        Assert.Equal(1, load.paper.playCount);
        Assert.False(globalvars.canmove);
        Assert.All(Object.FindObjectsOfType<NavMeshAgent>(), a => Assert.False(a.hasPath));

        // Space closes the tutorial, gives the Glock and frees the player.
        EngineHost.Tap(KeyCode.Space);
        Assert.False(tutorial.activeSelf);
        Assert.Contains(globalvars.items.Glock, globalvars.inventory);
        Assert.True(globalvars.canmove);
        EngineHost.Frame();
        Endless_AI first = Object.FindObjectsOfType<Endless_AI>().First();
        NavMeshAgent agent = first.GetComponent<NavMeshAgent>();
        // A far zombie heads for one of the patrol nodes. Once moved to (2, 0, 0) near the player,
        // it targets the player's position instead.
        Assert.Contains(agent.destination, nodes.Select(n => n.position));
        first.transform.position = new Vector3(2, 0, 0);
        EngineHost.Frame();
        Assert.Equal(m.transform.position, agent.destination);

        GameObject shot = playerscene.tagged("bullet", "bullet", new Vector3(0, 50, 0));
        for (int i = 0; i < 4; i++)
        {
            playerscene.hit(first, "OnCollisionEnter2D", shot);
        }
        EngineHost.Frame();
        Assert.True(first != null);
        playerscene.hit(first, "OnCollisionEnter2D", shot);
        EngineHost.Frame();
        Assert.True(first == null);
        // Each kill is worth 20 mana and adds one to the stored total kills.
        Assert.Equal(20, globalvars.mana);
        Assert.Equal(1, PlayerPrefs.GetInt("totalkills"));
        Assert.Equal(3, globalvars.zombiesleft);
        EngineHost.Run(0.1f);
        Assert.Equal("mana: 20", labels.mana.text);
        Assert.Equal("zombies left: 3", labels.zombiesleft.text);
        Assert.Equal("score: 0", labels.ffascore.text);

        // Outside the shop a katana hit kills at once.
        Endless_AI cut = Object.FindObjectsOfType<Endless_AI>().First();
        playerscene.hit(cut, "OnCollisionEnter2D", playerscene.tagged("katana", "katanablade", new Vector3(0, 50, 0)));
        EngineHost.Frame();
        Assert.True(cut == null);
        Assert.Equal(40, globalvars.mana);
        Assert.Equal(2, PlayerPrefs.GetInt("totalkills"));
        Assert.Equal(2, globalvars.zombiesleft);

        killall(shot);
        EngineHost.Frame();
        Assert.Equal(4, globalvars.zombiesleft);
        Assert.Equal("wave 2", waves.message.text);
        globalvars.wave = 25;
        killall(shot);
        EngineHost.Frame();
        Assert.Equal(8, globalvars.zombiesleft);
        globalvars.wave = 50;
        killall(shot);
        EngineHost.Frame();
        Assert.Equal(12, globalvars.zombiesleft);

        // Only about 2.3 seconds of play have passed, so the timer stands between 2 and 3. The
        // value 3725 seconds is then 1 hour, 2 minutes and 5 seconds.
        Assert.InRange(globalvars.endlessmodesectimer, 2, 3);
        globalvars.endlessmodesectimer = 3725;
        endlessgameoveradds over = menuscene.wire(new GameObject("over").AddComponent<endlessgameoveradds>());
        EngineHost.Frame();
        Assert.Equal("youve survived for\n01 hours 02 minutes 05 seconds", over.timeplayed.text);
    }

    static shopui shop(movement m, out shoptrigger trigger)
    {
        GameObject panel = new GameObject("shop");
        shopui ui = menuscene.wire(panel.AddComponent<shopui>());
        ui.ui = panel;
        ui.cursor = m.cursor;
        // The shop's button list is filled here, and the panel is hidden until the trigger opens
        // it with E.
        ui.rects_btns = new[] { ui.buyammo, ui.buyshotgun, ui.buyar, ui.speedboost, ui.closeshop };
        menuscene.add<Scrollbar>("scrollbar", ui.scrollView.gameObject);
        panel.SetActive(false);
        trigger = menuscene.wire(new GameObject("counter").AddComponent<shoptrigger>());
        trigger.shopui = panel;
        trigger.cursor = m.cursor;
        return ui;
    }

    [Fact]
    public void shop_opens_sells_once_or_again_and_closes()
    {
        host.reset(5);
        movement m = playerscene.build();
        shopui ui = shop(m, out shoptrigger trigger);
        GameObject zone = new GameObject("zone");
        zone.AddComponent<shopzone>();
        EngineHost.Run(0.1f);
        playerscene.enter(zone.transform, m);
        Assert.True(globalvars.shopzone);
        playerscene.enter(trigger, m);
        Assert.Equal("Press E to open the shop.", trigger.message.text);
        EngineHost.Tap(KeyCode.E);
        Assert.True(ui.ui.activeSelf);
        Assert.False(globalvars.canmove);
        Assert.True(globalvars.endless_mode_isinshop);

        globalvars.mana = 2549;
        // From 2549, two ammo buys cost 50 each (2449). The shotgun sells once for 750 (1699), and
        // its label changes. The five purchase sounds count two ammo, one shotgun, one AR and one
        // boost, so the second boost is refused. The AR and the boost together take 1650, leaving
        // 49, which is then too little for ammo.
        ui.buyammo.onClick.Invoke();
        ui.buyammo.onClick.Invoke();
        Assert.Equal(2449, globalvars.mana);
        Assert.Equal(90, globalvars.totalammo);
        ui.buyshotgun.onClick.Invoke();
        ui.buyshotgun.onClick.Invoke();
        Assert.Equal(1699, globalvars.mana);
        Assert.Single(globalvars.inventory, globalvars.items.Shotgun);
        Assert.Equal("purchased", ui.buyshotgun.GetComponentInChildren<Text>().text);
        ui.buyar.onClick.Invoke();
        ui.speedboost.onClick.Invoke();
        ui.speedboost.onClick.Invoke();
        Assert.Equal(49, globalvars.mana);
        Assert.Contains(globalvars.items.AR, globalvars.inventory);
        Assert.Equal(3, globalvars.bonusspeed);
        Assert.Equal(5, ui.purchase.playCount);
        ui.buyammo.onClick.Invoke();
        Assert.Equal(49, globalvars.mana);

        ui.closeshop.onClick.Invoke();
        Assert.False(ui.ui.activeSelf);
        Assert.True(globalvars.canmove);
        Assert.False(globalvars.endless_mode_isinshop);

        // Without the mana the guns and the shoes are refused.
        host.reset(5);
        m = playerscene.build();
        ui = shop(m, out trigger);
        ui.ui.SetActive(true);
        EngineHost.Frame();
        globalvars.mana = 700;
        // The shotgun and AR cost more than 700 and the boost more than 100, so all three are
        // refused and nothing is played.
        ui.buyshotgun.onClick.Invoke();
        ui.buyar.onClick.Invoke();
        globalvars.mana = 100;
        ui.speedboost.onClick.Invoke();
        Assert.Empty(globalvars.inventory);
        Assert.Equal(0, globalvars.bonusspeed);
        Assert.Equal(0, ui.purchase.playCount);
    }

    /// <summary>
    /// Returns the smallest seed for which System.Random's first Next(0, 4) equals index.
    /// </summary>
    static int seedfor(int index)
    {
        int seed = 0;
        while (new System.Random(seed).Next(0, 4) != index)
        {
            seed++;
        }
        return seed;
    }

    [Fact]
    public void mystery_box_takes_500_mana_and_awards_by_its_rules()
    {
        host.reset(5);
        movement m = playerscene.build();
        mysterybox box = menuscene.wire(new GameObject("box").AddComponent<mysterybox>());
        box.itemObjects = new[] { new GameObject("shoes"), new GameObject("shotgun"), new GameObject("ar"), new GameObject("katana") };
        box.animations = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
        box.mysterybox_sp.sprite = null;
        EngineHost.Run(0.1f);
        playerscene.enter(box, m);
        // With 499, one short of the 500 price, E takes nothing and the box never shows a sprite.
        globalvars.mana = 499;
        EngineHost.Tap(KeyCode.E);
        EngineHost.Run(1f);
        Assert.Equal(499, globalvars.mana);
        Assert.Null(box.mysterybox_sp.sprite);

        globalvars.mana = 2000;
        string[] expected =
        {
            "youve won shoes congrats.", "you already have this item or gun.",
            "youve won an ar-15 congrats.", "you already have this gun."
        };
        // Each round costs 500 (2000 to 0 over four rounds). The shoes are won at first and then
        // refused as owned, and the same happens to the AR. A press at 2.1 seconds, while the box
        // is still opening, is refused, and the result message is read about 8.5 seconds after the
        // press.
        int[] items = { 0, 0, 2, 2 };
        for (int i = 0; i < 4; i++)
        {
            UnityEngine.Random.InitState(seedfor(items[i]));
            EngineHost.Tap(KeyCode.E);
            Assert.Equal(2000 - 500 * (i + 1), globalvars.mana);
            EngineHost.Run(0.5f);
            Assert.NotNull(box.mysterybox_sp.sprite);
            // A second press while the box still opens is refused.
            EngineHost.Run(1.6f);
            EngineHost.Tap(KeyCode.E);
            Assert.Equal(2000 - 500 * (i + 1), globalvars.mana);
            EngineHost.Run(6.36f);
            Assert.Equal(expected[i], box.message.text);
            EngineHost.Run(1f);
        }
        Assert.Equal(3, globalvars.bonusspeed);
        Assert.Single(globalvars.inventory, globalvars.items.AR);
        Assert.Equal(4, box.opening_sfx.playCount);
    }

    [Fact]
    public void exit_door_needs_10000_mana_posts_kills_and_leaves()
    {
        host.reset(5);
        movement m = playerscene.build();
        new GameObject("playfab").AddComponent<playfabmanager>();
        magicdoor door = menuscene.wire(new GameObject("exit").AddComponent<magicdoor>());
        EngineHost.Run(0.1f);
        // At 9999 the door shows its price and plays the locked sound, with no achievement. At
        // 10000, after leaving and re-entering, E unlocks it, grants the achievement, posts the 42
        // kills, and after 0.6 seconds returns to scene 1.
        globalvars.mana = 9999;
        playerscene.enter(door, m);
        Assert.Equal("You need 10,000 mana to use the door.", door.message.text);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(1, door.locked.playCount);
        Assert.False(settingsachivmentloader.endlessbeat(1));

        playerscene.leave(door, m);
        globalvars.mana = 10000;
        globalvars.kills = 42;
        playerscene.enter(door, m);
        Assert.Equal("Press E to use the door.", door.message.text);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(1, door.unlocked.playCount);
        Assert.True(settingsachivmentloader.endlessbeat(1));
        Assert.Equal(42, playerscene.posted("endless_mode_totalkill"));
        EngineHost.Run(0.6f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
