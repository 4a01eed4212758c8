/*
 * Eight xUnit tests run the story scene's components through the test host. Each one resets the
 * host with 2, builds the player with playerscene where it needs one, and wires the components
 * with menuscene. It then moves time with EngineHost.Run, Frame and Tap and checks messages,
 * positions, shared globals and saved preferences. Entering and leaving triggers is simulated with
 * playerscene.enter and leave, and collisions with playerscene.hit. Most of the tests run 4.2
 * seconds before any input. Each timed assertion sits between Run calls sized to land just before
 * or just after a component's delay.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class storytests
{
    [Fact]
    public void doors_and_crack_wall_say_locked_or_move_the_player()
    {
        host.reset(2);
        movement m = playerscene.build();
        door locked = menuscene.wire(new GameObject("door").AddComponent<door>());
        door open = menuscene.wire(new GameObject("door2").AddComponent<door>());
        open.isunlocked = true;
        open.teleportto = new Vector2(20, 5);
        darkroom crack = menuscene.wire(new GameObject("crack").AddComponent<darkroom>());
        crack.teleportto = new Vector2(-7, 1);
        EngineHost.Run(4.2f);
        playerscene.enter(locked, m);
        EngineHost.Frame();
        Assert.Equal("Press E to try to open this door.", locked.message.text);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal("This door is locked.", locked.message.text);
        // Holding Doorkey changes the locked door's answer but does not open it; only the door
        // with isunlocked set teleports on E.
        globalvars.inventory.Add(globalvars.items.Doorkey);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal("The key dosent fit.", locked.message.text);

        playerscene.leave(locked, m);
        playerscene.enter(open, m);
        EngineHost.Tap(KeyCode.E);
        // The teleport lands within 0.6 s of the tap, and after another 0.6 s the transition image
        // has faded fully out to alpha 0.
        EngineHost.Run(0.6f);
        Assert.Equal(new Vector2(20, 5), (Vector2)m.transform.position);
        EngineHost.Run(0.6f);
        Assert.Equal(0f, open.transition.color.a);

        playerscene.leave(open, m);
        playerscene.enter(crack, m);
        // The crack prompt is asserted right after entering, with no frame run in between.
        Assert.Equal("Press E to crawl through this crack wall.", crack.messagetext.text);
        EngineHost.Tap(KeyCode.E);
        EngineHost.Run(0.6f);
        Assert.Equal(new Vector2(-7, 1), (Vector2)m.transform.position);
    }

    [Fact]
    public void objectives_follow_the_key_state()
    {
        host.reset(2);
        // Each keystats value has its own opening line and shows within 0.6 s of being set; only
        // the start of the text is checked.
        objectives o = menuscene.wire(new GameObject("objectives").AddComponent<objectives>());
        EngineHost.Frame();
        Assert.StartsWith("no objectives found yet.", o.objectivestext.text);
        globalvars.keystats = 1;
        EngineHost.Run(0.6f);
        Assert.StartsWith("find the key.", o.objectivestext.text);
        globalvars.keystats = 2;
        EngineHost.Run(0.6f);
        Assert.StartsWith("return to the door", o.objectivestext.text);
    }

    [Fact]
    public void zombie_chases_in_range_and_dies_to_bullets()
    {
        host.reset(2);
        movement m = playerscene.build();
        // At 20 units from the player the zombie does not chase, so its agent has no path after
        // 4.2 s. Moved to 5 units, it targets the player and steps toward it within 0.1 s.
        GameObject z = playerscene.tagged("zombie", "enemy", new Vector3(20, 0, 0));
        z.AddComponent<SpriteRenderer>();
        NavMeshAgent agent = z.AddComponent<NavMeshAgent>();
        Story_AI zombie = z.AddComponent<Story_AI>();
        zombie.player = m.gameObject;
        zombie.zombieghost = EngineHost.Prefab(new GameObject("zghost"));
        EngineHost.Run(4.2f);
        Assert.False(agent.hasPath);
        z.transform.position = new Vector3(5, 0, 0);
        EngineHost.Run(0.1f);
        Assert.Equal(m.transform.position, agent.destination);
        Assert.True(z.transform.position.x < 5);

        // On the stairs the chase drops and the zombie walks back to its start after 3 s. The
        // contact comes after a physics step, so Update sees it before the next FixedUpdate.
        stairszone stairs = playerscene.tagged("stairs", "Untagged", Vector3.zero).AddComponent<stairszone>();
        playerscene.enter(stairs, m);
        // The 0.01 s frame plus 2.9 s gives 2.91 s, still under 3 s, so the agent keeps the player
        // as destination. After another 0.2 s (3.11 s) it heads back to (20, 0, 0).
        EngineHost.Frame(0.01f);
        EngineHost.Run(2.9f);
        Assert.Equal(m.transform.position, agent.destination);
        EngineHost.Run(0.2f);
        Assert.Equal(new Vector3(20, 0, 0), agent.destination);
        playerscene.leave(stairs, m);
        // Leaving the stairs clears the shared onstairs flag at once.
        Assert.False(globalvars.onstairs);

        GameObject shot = playerscene.tagged("bullet", "bullet", Vector3.zero);
        // Five bullet hits kill the zombie. The frame after lets Unity destroy it, so Unity's null
        // comparison holds. The kill gives kills 1, mana 20 and a saved totalkills of 1.
        for (int i = 0; i < 5; i++)
        {
            playerscene.hit(zombie, "OnCollisionEnter2D", shot);
        }
        EngineHost.Frame();
        Assert.True(zombie == null);
        Assert.Equal(1, globalvars.kills);
        Assert.Equal(20, globalvars.mana);
        Assert.Equal(1, PlayerPrefs.GetInt("totalkills"));
    }

    /// <summary>
    /// Builds a newspaper page whose name selects its behaviour in these tests: newspaper4 opens
    /// dialogue and newspaper5 shows the event trigger. Its optional panels start inactive so the
    /// asserts can see them turn on.
    /// </summary>
    static newspaperui page(string name, movement m, Text hud)
    {
        GameObject g = new GameObject(name);
        menuscene.add<RawImage>("paper", g);
        menuscene.add<Text>("words", g).text = "news";
        newspaperui p = menuscene.wire(g.AddComponent<newspaperui>());
        p.text = hud;
        p.cursor = m.cursor;
        p.faces = new[] { new GameObject("mouthshut"), new GameObject("mouthopen") };
        p.dialogueui.SetActive(false);
        p.suicideeventtrigger.SetActive(false);
        p.radovanpavlicek.SetActive(false);
        return p;
    }

    [Fact]
    public void newspapers_close_on_a_key_count_and_trigger_their_events()
    {
        host.reset(2);
        movement m = playerscene.build();
        Text hud = menuscene.add<Text>("hud");
        newspaperui p = page("newspaper1", m, hud);
        EngineHost.Run(4.2f);
        // Space closes the page: the hud reads "+1 newspaper", the paper image is at alpha 0 right
        // after the tap, and the object deactivates within 3.2 s.
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal("+1 newspaper", hud.text);
        Assert.Equal(0f, p.GetComponentInChildren<RawImage>().color.a);
        EngineHost.Run(3.2f);
        Assert.False(p.gameObject.activeSelf);

        newspaperui four = page("newspaper4", m, hud);
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Space);
        // newspaper4 opens dialogue and stops movement, and its text starts with "...." within a
        // second. Within 12 more seconds it hides itself and restores canmove.
        Assert.True(four.dialogueui.activeSelf);
        Assert.False(globalvars.canmove);
        EngineHost.Run(1f);
        Assert.StartsWith("....", four.dialoguetxt.text);
        EngineHost.Run(12f);
        Assert.False(four.gameObject.activeSelf);
        Assert.True(globalvars.canmove);

        newspaperui five = page("newspaper5", m, hud);
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Space);
        Assert.True(five.suicideeventtrigger.activeSelf);
    }

    [Fact]
    public void newspapers_picked_up_count_to_the_achievement()
    {
        host.reset(2);
        movement m = playerscene.build();
        Text hud = menuscene.add<Text>("hud");
        EngineHost.Run(4.2f);
        // Each pickup hides on E and activates its page, which Space closes again. The fifth close
        // shows the readallaboutit unlock instead of "+1 newspaper", and the count ends at 6.
        for (int i = 1; i <= 6; i++)
        {
            newspaperui p = page("page" + i, m, hud);
            p.gameObject.SetActive(false);
            newspaperpickup paper = new GameObject("newspaper" + i).AddComponent<newspaperpickup>();
            paper.page = p.gameObject;
            EngineHost.Frame();
            playerscene.enter(paper, m);
            EngineHost.Tap(KeyCode.E);
            Assert.False(paper.gameObject.activeSelf);
            Assert.True(p.gameObject.activeSelf);
            EngineHost.Tap(KeyCode.Space);
            Assert.Equal(i == 5 ? "achivement unlocked\n[readallaboutit]" : "+1 newspaper", hud.text);
            EngineHost.Run(3.2f);
            Assert.False(p.gameObject.activeSelf);
        }
        Assert.Equal(6, globalvars.newspaperspickedup);
        // A fresh achievements loader reports the unlock on its first frame.
        settingsachivmentloader a = menuscene.wire(new GameObject("achievements").AddComponent<settingsachivmentloader>());
        EngineHost.Frame();
        Assert.Equal("readallaboutit [unlocked]", a.acnamereadallaboutit.text);
    }

    [Fact]
    public void vending_machine_sells_one_soda_until_shot()
    {
        host.reset(2);
        movement m = playerscene.build();
        vendingmachinebreaker v = menuscene.wire(new GameObject("vending").AddComponent<vendingmachinebreaker>());
        v.gameObject.AddComponent<SpriteRenderer>();
        v.brokenvending = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        EngineHost.Run(4.2f);
        playerscene.enter(v, m);
        EngineHost.Frame();
        Assert.Equal("Press E to inspect", v.message.text);
        // At health 85 the soda is refused. At 70 one is bought for +20 to 90, its sound plays
        // once and the stamina boost turns on. A second try at 70 leaves health unchanged, so only
        // one soda is sold.
        globalvars.health = 85;
        EngineHost.Tap(KeyCode.E);
        Assert.Equal("I am not thirsty.", v.message.text);
        globalvars.health = 70;
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(90, globalvars.health);
        Assert.Equal("You have bought a soda. +20hp", v.message.text);
        Assert.Equal(1, v.soda.playCount);
        Assert.True(globalvars.stamina_boost);
        Assert.True(globalvars.stamina > 1f);
        globalvars.health = 70;
        EngineHost.Tap(KeyCode.E);
        Assert.Equal(70, globalvars.health);

        // One bullet swaps in the broken sprite, after which E only mentions the bullet holes and
        // health stays 70.
        playerscene.hit(v, "OnCollisionEnter2D", playerscene.tagged("bullet", "bullet", Vector3.zero));
        Assert.Same(v.brokenvending, v.GetComponent<SpriteRenderer>().sprite);
        EngineHost.Tap(KeyCode.E);
        Assert.Equal("It looks like it has bullet holes in it.", v.message.text);
        Assert.Equal(70, globalvars.health);
    }

    [Fact]
    public void postal_and_body_easter_eggs_play_and_unlock()
    {
        host.reset(2);
        movement m = playerscene.build();
        postaleasteregg postal = menuscene.wire(new GameObject("postal").AddComponent<postaleasteregg>());
        // The overlay starts hidden and transparent. After E it must be active by 0.3 s and at
        // alpha 0.04 with one sound played by 0.8 s. By 2.8 s it is hidden again and the message
        // names the copy.
        postal.rw.gameObject.SetActive(false);
        postal.rw.color = new Color(1, 1, 1, 0);
        suicidemaneasteregg body = menuscene.wire(new GameObject("body").AddComponent<suicidemaneasteregg>());
        menuscene.add<Text>("small_message", body.message.gameObject);
        body.characterfaces = new[] { new GameObject("shut"), new GameObject("open") };
        body.dialoguegameobject.SetActive(false);
        EngineHost.Run(4.2f);
        playerscene.enter(postal, m);
        EngineHost.Tap(KeyCode.E);
        EngineHost.Run(0.3f);
        Assert.True(postal.rw.gameObject.activeSelf);
        EngineHost.Run(0.5f);
        Assert.Equal(0.04f, postal.rw.color.a, 4);
        Assert.Equal(1, postal.postalsfx.playCount);
        EngineHost.Run(2f);
        Assert.False(postal.rw.gameObject.activeSelf);
        Assert.Equal("Its a copy of postal 1.", postal.message.text);

        // The body reacts with suicideman set. E opens its dialogue, records the unlock that
        // suicideman(1) reports, and writes the unlock line to the second Text under the message.
        globalvars.suicideman = true;
        playerscene.enter(body, m);
        Assert.Equal("E to inspect the body", body.message.text);
        EngineHost.Tap(KeyCode.E);
        Assert.True(body.dialoguegameobject.activeSelf);
        Assert.True(settingsachivmentloader.suicideman(1));
        Assert.Equal("achievement unlocked\n[suicideman]", body.message.GetComponentsInChildren<Text>()[1].text);
    }

    [Fact]
    public void far_sprites_fade_and_small_props_do_their_part()
    {
        host.reset(2);
        movement m = playerscene.build();
        fadeinoutbasedondistance fade = new GameObject("props").AddComponent<fadeinoutbasedondistance>();
        fade.player = m.gameObject;
        SpriteRenderer near = menuscene.add<SpriteRenderer>("near", fade.gameObject);
        near.transform.position = new Vector3(1, 0, 0);
        SpriteRenderer far = menuscene.add<SpriteRenderer>("far", fade.gameObject);
        far.transform.position = new Vector3(5, 0, 0);
        cuberotator cube = new GameObject("cube").AddComponent<cuberotator>();
        delafterxsec gone = new GameObject("sfx").AddComponent<delafterxsec>();
        gone.sec = 1;
        timeeastereggs dates = menuscene.wire(new GameObject("dates").AddComponent<timeeastereggs>());
        dates.winter.SetActive(false);
        dates.birthday.SetActive(false);
        EngineHost.Run(0.5f);
        // Within 0.5 s the sprite 1 unit from the player reaches alpha 0.5 and the one 5 units
        // away reaches 0. The cube turns 5 degrees about z in that time, which is 10 degrees per
        // second.
        Assert.Equal(0.5f, near.color.a, 3);
        Assert.Equal(0f, far.color.a, 3);
        Assert.Equal(5f, cube.transform.eulerAngles.z, 1);
        // The winter object is expected active exactly when the local clock's month is December.
        Assert.Equal(DateTime.Now.Month == 12, dates.winter.activeSelf);
        EngineHost.Run(0.6f);
        // After 1.1 s in total, the object with sec 1 has been destroyed.
        Assert.True(gone == null);
    }
}
