/*
 * Checks keyboard play on a built player scene: walking and sprint speed, stamina and ghosts, the
 * weapon cycle, pausing, damage with its overlays, regeneration and death, and the aim of the gun
 * and katana. Each test resets to a build index, builds the player with playerscene.build, and
 * steps the engine in simulated seconds. Speeds and timers are therefore checked against elapsed
 * time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class playertests
{
    [Fact]
    public void player_moves_sprints_leaves_ghosts_and_switches_weapons()
    {
        host.reset(5);
        movement m = playerscene.build();
        EngineHost.Run(4.2f);
        EngineHost.Press(KeyCode.D);
        // One second at velocity 3 should put x near 3, allowed between 2.7 and 3.1.
        EngineHost.Run(1f);
        Assert.Equal(new Vector2(3, 0), m.player.velocity);
        Assert.InRange(m.transform.position.x, 2.7f, 3.1f);

        EngineHost.Press(KeyCode.LeftShift);
        // Sprinting for 1.1 s gives velocity 5, leaves stamina at 0.9 and spawns ghosts.
        EngineHost.Run(1.1f);
        Assert.Equal(new Vector2(5, 0), m.player.velocity);
        Assert.Equal(0.9f, globalvars.stamina, 3);
        Assert.NotEmpty(Object.FindObjectsOfType<ghost>());
        EngineHost.Release(KeyCode.LeftShift);
        EngineHost.Release(KeyCode.D);
        // After both keys are released, 1.2 s is enough for velocity to reach zero, stamina to
        // refill to 1 and every ghost to be gone.
        EngineHost.Run(1.2f);
        Assert.Equal(Vector2.zero, m.player.velocity);
        Assert.Equal(1f, globalvars.stamina, 3);
        Assert.Empty(Object.FindObjectsOfType<ghost>());

        globalvars.inventory.Add(globalvars.items.Glock);
        globalvars.inventory.Add(globalvars.items.AR);
        // With Glock and AR in the inventory, Q steps Glock, then AR, then gun 0, which hides the
        // ammo text's parent.
        EngineHost.Tap(KeyCode.Q);
        Assert.True(m.gun_glock.activeSelf);
        Assert.Equal("ammo: 15 \\ 30", m.bulletcount.text);
        Assert.Equal("Glock", m.currentequipedweapon.text);
        EngineHost.Tap(KeyCode.Q);
        Assert.True(m.gun_ar.activeSelf);
        Assert.False(m.gun_glock.activeSelf);
        Assert.Equal("ammo: 30 \\ 30", m.bulletcount.text);
        EngineHost.Tap(KeyCode.Q);
        Assert.Equal(0, globalvars.equipedgun);
        Assert.False(m.bulletcount.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void player_pauses_on_escape_and_on_focus_loss()
    {
        host.reset(2);
        movement m = playerscene.build();
        EngineHost.Frame();
        EngineHost.Tap(KeyCode.Escape);
        Assert.True(globalvars.paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(m.pausemenu.activeSelf);
        EngineHost.Tap(KeyCode.Escape);
        Assert.False(globalvars.paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(m.pausemenu.activeSelf);
        // Losing focus in this scene pauses like Escape, and also pauses audio.
        EngineHost.Focus(false);
        Assert.True(globalvars.paused);
        Assert.True(m.pausemenu.activeSelf);
        Assert.True(AudioListener.pause);

        // Outside the play scenes focus loss does nothing.
        host.reset(1);
        m = playerscene.build();
        EngineHost.Frame();
        EngineHost.Focus(false);
        Assert.False(globalvars.paused);
    }

    [Fact]
    public void player_is_hurt_regenerates_shows_it_and_dies()
    {
        host.reset(5);
        movement m = playerscene.build();
        statsupdater stats = menuscene.wire(new GameObject("stats").AddComponent<statsupdater>());
        ingamebars bars = menuscene.wire(new GameObject("bars").AddComponent<ingamebars>());
        menuscene.add<Image>("fill", bars.healthbar.gameObject);
        menuscene.add<Image>("fill", bars.staminabar.gameObject);
        bars.healthbar.maxValue = 100;
        m.darkoverlay.color = new Color(0, 0, 0, 0);
        EngineHost.Run(4.2f);
        GameObject zombie = playerscene.tagged("zombie", "enemy", new Vector3(1, 0, 0));
        // Ten contacts lower health by 2 each, from 100 to 80.
        for (int i = 0; i < 10; i++)
        {
            playerscene.hit(m, "OnCollisionEnter2D", zombie);
        }
        Assert.Equal(80, globalvars.health);
        // With 20 of 100 lost, both the blood overlay alpha and the heartbeat volume read 0.2
        // after 0.3 s.
        EngineHost.Run(0.3f);
        Assert.Equal(0.2f, stats.bloodoverlay.color.a, 3);
        Assert.Equal(0.2f, stats.heartbeat.volume, 3);
        Assert.Equal(80, bars.healthbar.value);
        Assert.Equal(globalvars.stamina, bars.staminabar.value);
        playerscene.hit(m, "OnCollisionExit2D", zombie);
        // Once contact ends, 3 s is enough to regenerate back to 100.
        EngineHost.Run(3f);
        Assert.Equal(100, globalvars.health);

        // Worn down to 0 outside the matches, the run ends.
        globalvars.health = 4;
        playerscene.hit(m, "OnCollisionEnter2D", zombie);
        EngineHost.Press(KeyCode.W);
        EngineHost.Run(0.2f);
        Assert.True(globalvars.dead);
        Assert.True(m.gameovrscreen.activeSelf);
        // Still walking into the zombie, the player dies once: one fade, 0.05 a second.
        EngineHost.Run(1f);
        Assert.InRange(m.darkoverlay.color.a, 0.04f, 0.06f);
        // Every image under the health bar, the fill included, is faded to alpha 0.
        Assert.Equal(0, bars.healthbar.GetComponentsInChildren<Image>().Count(i => i.color.a > 0));
    }

    [Fact]
    public void gun_and_katana_turn_toward_their_targets()
    {
        host.reset(5);
        movement m = playerscene.build();
        gunrot rot = m.gun_glock.AddComponent<gunrot>();
        m.gun_glock.AddComponent<SpriteRenderer>();
        rot.cursor = m.cursor;
        katanarot katana = m.katana.AddComponent<katanarot>();
        m.katana.AddComponent<SpriteRenderer>();
        katana.centerObject = m.gameObject;
        katana.targetObject = m.cursor;
        // With the cursor at (-3, 3), up and to the left, both turn to 135 degrees. The gun sprite
        // flips on Y, and the katana sits 2 units from the player.
        m.cursor.transform.position = new Vector3(-3, 3, 0);
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.Equal(135f, m.gun_glock.transform.eulerAngles.z, 1);
        Assert.True(m.gun_glock.GetComponent<SpriteRenderer>().flipY);
        Assert.Equal(135f, m.katana.transform.eulerAngles.z, 1);
        Assert.Equal(2f, Vector3.Distance(m.katana.transform.position, m.transform.position), 3);
    }
}
