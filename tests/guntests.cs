/*
 * Tests the player's guns, the crosshair and aiming, and what happens when bullets hit something.
 * gun<T> adds a gun to a holder on a player from playerscene.build and fills its prefab, cursor,
 * camera shake and sound fields by reflection, so one helper serves both gun classes. The reload
 * clip is 4.7 s long, and the waits after a reload starts are set just past that length. Bullets
 * are counted by finding every bullet component in the world, which works because each test starts
 * from an emptied world.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class guntests
{
    /// <summary>
    /// The clip is mono at 1000 samples a second, so its length in seconds is its sample count
    /// divided by 1000.
    /// </summary>
    static AudioClip clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);

    /// <summary>The bullet prefab: tagged bullet, with its body, box, script and hit sound.</summary>
    public static GameObject bulletprefab()
    {
        GameObject b = new GameObject("bullet") { tag = "bullet" };
        b.AddComponent<Rigidbody2D>();
        b.AddComponent<BoxCollider2D>();
        bullet script = b.AddComponent<bullet>();
        script.sfx = menuscene.add<AudioSource>("sfx", b);
        // EngineHost.Prefab makes this object the template that the guns and Object.Instantiate
        // copy.
        return EngineHost.Prefab(b);
    }

    /// <summary>
    /// Fields are looked up by name on whichever class T is, so T must declare public fields named
    /// bulletPrefab, cursor, camerashakeobj, reloadsfx and outofammo; otherwise GetField returns
    /// null and the call throws. reloadsfx and outofammo are read back after wire and must already
    /// hold AudioSources.
    /// </summary>
    public static T gun<T>(movement m, GameObject holder) where T : MonoBehaviour
    {
        T g = menuscene.wire(holder.AddComponent<T>());
        typeof(T).GetField("bulletPrefab").SetValue(g, bulletprefab());
        typeof(T).GetField("cursor").SetValue(g, m.cursor);
        typeof(T).GetField("camerashakeobj").SetValue(g, m.mainCamera.gameObject.AddComponent<camerashake>());
        ((AudioSource)typeof(T).GetField("reloadsfx").GetValue(g)).clip = clip(4.7f);
        ((AudioSource)typeof(T).GetField("outofammo").GetValue(g)).clip = clip(0.2f);
        // The player is left at the origin, so a cursor at (5, 0, 0) lies straight to its right,
        // and the first AR shot flies along +x.
        m.cursor.transform.position = new Vector3(5, 0, 0);
        return g;
    }

    [Fact]
    public void ar_fires_toward_the_cursor_counts_down_and_reloads()
    {
        host.reset(5);
        movement m = playerscene.build();
        Gun_AR ar = gun<Gun_AR>(m, m.gun_ar);
        // A short run lets the components start before the AR is added to the inventory and Q
        // selects it.
        EngineHost.Run(0.1f);
        globalvars.inventory.Add(globalvars.items.AR);
        EngineHost.Tap(KeyCode.Q);
        globalvars.totalammo = 90;
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Frame();
        EngineHost.Release(KeyCode.Mouse0);
        bullet shot = Object.FindObjectsOfType<bullet>().Single();
        // The shot moves at 250 units a second straight toward the cursor, and it takes the
        // magazine from 30 to 29.
        Assert.Equal(new Vector2(250, 0), shot.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(29, globalvars.arbulletsleft);
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Run(0.5f);
        EngineHost.Release(KeyCode.Mouse0);
        // Holding fire for 0.5 s fires a few more rounds; the range of 25 to 27 allows for frame
        // timing.
        Assert.InRange(globalvars.arbulletsleft, 25, 27);

        // The last round fired starts a reload that takes 30 from the reserve after 4.7 s.
        EngineHost.Run(0.2f);
        globalvars.arbulletsleft = 1;
        EngineHost.Tap(KeyCode.Mouse0);
        Assert.True(globalvars.reloading);
        EngineHost.Run(4.8f);
        Assert.Equal(30, globalvars.arbulletsleft);
        // The reload takes 30 from the 90 in reserve, leaving 60.
        Assert.Equal(60, globalvars.totalammo);

        // The reload key puts the rest back first: 10 and 60 give 30 and 40.
        globalvars.arbulletsleft = 10;
        EngineHost.Tap(KeyCode.R);
        EngineHost.Run(4.8f);
        Assert.Equal(30, globalvars.arbulletsleft);
        Assert.Equal(40, globalvars.totalammo);

        // A reserve under 30 fills what it can.
        globalvars.arbulletsleft = 0;
        globalvars.totalammo = 20;
        // No key is pressed here: an empty magazine with ammo in reserve reloads by itself within
        // the run.
        EngineHost.Run(4.8f);
        Assert.Equal(20, globalvars.arbulletsleft);
        Assert.Equal(0, globalvars.totalammo);

        // With noreload set, a shot leaves the count at 20; at 0 rounds, a shot plays the
        // out-of-ammo sound once.
        globalvars.noreload = true;
        EngineHost.Tap(KeyCode.Mouse0);
        Assert.Equal(20, globalvars.arbulletsleft);
        globalvars.arbulletsleft = 0;
        EngineHost.Run(0.2f);
        EngineHost.Tap(KeyCode.Mouse0);
        Assert.Equal(1, ar.outofammo.playCount);

        // A shake, as each shot starts, leaves a camera that nothing else moves where it was.
        camerashake still = new GameObject("still camera").AddComponent<camerashake>();
        still.transform.position = new Vector3(1, 2, -100);
        EngineHost.Frame();
        still.StartCoroutine(still.Shake(0.2f, 0.05f));
        EngineHost.Run(0.3f);
        // The tolerance of 1e-4, rather than exact equality, leaves room for float error once the
        // shake offsets are undone.
        Assert.True(Vector3.Distance(new Vector3(1, 2, -100), still.transform.position) < 1e-4f);
    }

    [Fact]
    public void crosshair_takes_the_saved_colour_and_aims_with_the_mouse_and_the_right_stick()
    {
        host.reset(5);
        // The colour is saved as a hex string, and 00FF00 comes out as pure green with full alpha.
        PlayerPrefs.SetString("cursorcolor", "00FF00");
        movement m = playerscene.build();
        SpriteRenderer dot = m.cursor.AddComponent<SpriteRenderer>();
        m.cursor.AddComponent<crosshair>().player = m.gameObject;
        gun<Gun_AR>(m, m.gun_ar);
        m.gun_ar.AddComponent<SpriteRenderer>();
        m.gun_ar.AddComponent<gunrot>().cursor = m.cursor;
        EngineHost.Run(0.1f);
        Assert.Equal(new Color(0, 1, 0, 1), dot.color);
        globalvars.inventory.Add(globalvars.items.AR);
        EngineHost.Tap(KeyCode.Q);
        // The mouse at the right edge, then at the bottom edge, of the screen.
        foreach ((Vector3 screen, float angle) in new[] { (new Vector3(Screen.width, Screen.height / 2f, 0), 0f), (new Vector3(Screen.width / 2f, 0, 0), 270f) })
        {
            EngineHost.SetMouse(screen);
            EngineHost.Run(0.5f);
            // The gun's z rotation follows the mouse to within 1°: 0° at the right edge and 270°
            // at the bottom. The bullet's heading from Atan2 is wrapped into 0 to 360 by
            // Mathf.Repeat, so −90 reads as 270 and matches the gun.
            Assert.Equal(angle, m.gun_ar.transform.eulerAngles.z, 1f);
            EngineHost.Tap(KeyCode.Mouse0);
            Vector2 v = Object.FindObjectsOfType<bullet>().Last().GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(angle, Mathf.Repeat(Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 360), 1f);
        }

        // The right stick down-left puts it 5 units that way; released, it stays.
        pad.hold(new XInputDotNetPure.GamePadState { IsConnected = true, ThumbSticks = new XInputDotNetPure.GamePadThumbSticks { Right = new XInputDotNetPure.StickValue { X = -1, Y = -1 } } });
        EngineHost.Run(0.1f);
        // Down-left is 225°, and once the aim is past the left, the gun sprite is flipped
        // vertically.
        Assert.Equal(225f, m.gun_ar.transform.eulerAngles.z, 1f);
        Assert.True(m.gun_ar.GetComponent<SpriteRenderer>().flipY);
        Vector3 at = m.cursor.transform.position;
        Assert.Equal(5f, Vector3.Distance(at, m.transform.position), 3);
        pad.hold(pad.idle);
        EngineHost.Run(0.1f);
        Assert.Equal(at, m.cursor.transform.position);
    }

    [Fact]
    public void shotgun_fires_three_pellets_and_reloads_an_empty_load()
    {
        host.reset(5);
        movement m = playerscene.build();
        gun<Gun_Shotgun>(m, m.gun_shotgun);
        EngineHost.Run(0.1f);
        globalvars.inventory.Add(globalvars.items.Shotgun);
        EngineHost.Tap(KeyCode.Q);
        // One shot fires three pellets at −15°, 0° and +15° around the cursor direction; sorting
        // the Atan2 angles puts them in that order for the asserts.
        EngineHost.Tap(KeyCode.Mouse0);
        float[] angles = Object.FindObjectsOfType<bullet>()
            .Select(b => b.GetComponent<Rigidbody2D>().velocity)
            .Select(v => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg).OrderBy(a => a).ToArray();
        Assert.Equal(3, angles.Length);
        Assert.Equal(-15f, angles[0], 2);
        Assert.Equal(0f, angles[1], 2);
        Assert.Equal(15f, angles[2], 2);
        // The load holds 2, so one shot leaves 1.
        Assert.Equal(1, globalvars.shotgunbulletsleft);
        EngineHost.Run(1.1f);
        EngineHost.Tap(KeyCode.Mouse0);
        Assert.Equal(0, globalvars.shotgunbulletsleft);
        // Fire on an empty load reloads it, taking 2 from the reserve.
        EngineHost.Run(1.1f);
        EngineHost.Tap(KeyCode.Mouse0);
        // 4.9 s covers the reload, which takes 2 from the 30 in reserve and leaves 28.
        EngineHost.Run(4.9f);
        Assert.Equal(2, globalvars.shotgunbulletsleft);
        Assert.Equal(28, globalvars.totalammo);
        // A last shell in reserve is loaded too.
        globalvars.shotgunbulletsleft = 0;
        globalvars.totalammo = 1;
        EngineHost.Tap(KeyCode.Mouse0);
        EngineHost.Run(4.9f);
        Assert.Equal(1, globalvars.shotgunbulletsleft);
        Assert.Equal(0, globalvars.totalammo);
    }

    [Fact]
    public void bullets_are_removed_on_hits_and_boxes_break()
    {
        host.reset(5);
        GameObject prefab = bulletprefab();
        GameObject enemyshot = EngineHost.Prefab(new GameObject("enemyshot") { tag = "enemy_bullet" });
        enemyshot.AddComponent<Rigidbody2D>();
        enemyshot.AddComponent<enemybullet>().sfx = menuscene.add<AudioSource>("sfx", enemyshot);
        box crate = playerscene.tagged("box", "box", Vector3.zero).AddComponent<box>();
        crate.health = 2;
        // Both a player bullet and an enemy bullet are tried against each stopper tag. Each must
        // be gone one frame after the contact, which Unity's == null reports for a destroyed
        // object.
        string[] stoppers = { "wall", "box", "Player", "enemy" };
        foreach (string tag in stoppers)
        {
            foreach (GameObject kind in new[] { prefab, enemyshot })
            {
                GameObject b = Object.Instantiate(kind);
                // A frame before the contact lets the new copy start.
                EngineHost.Frame();
                playerscene.hit(b.GetComponent<MonoBehaviour>(), "OnCollisionEnter2D", playerscene.tagged(tag, tag, Vector3.zero));
                EngineHost.Frame();
                Assert.True(b == null, tag);
            }
        }
        GameObject flying = Object.Instantiate(prefab);
        // The same player bullet is sent to the crate's own handler twice: health goes from 2 to 1
        // and the crate survives, then to 0 and the crate is destroyed.
        playerscene.hit(crate, "OnCollisionEnter2D", flying);
        EngineHost.Frame();
        Assert.Equal(1, crate.health);
        Assert.True(crate != null);
        playerscene.hit(crate, "OnCollisionEnter2D", flying);
        EngineHost.Frame();
        Assert.True(crate == null);
    }
}
