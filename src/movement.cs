/*
 * Controls a player character in a 2D Unity scene. It reads movement and sprint from the first
 * XInput gamepad when one is connected, and from the keyboard keybinds otherwise. It also spends
 * and refills stamina, applies contact and bullet damage, regenerates health, handles death or
 * respawn, and runs pausing, weapon switching and the camera. Nearly all game state lives in
 * static globalvars fields that this component reads and writes, and much of its behaviour
 * branches on the active scene's build index. Collision callbacks set nearenemy and regendelay,
 * which Update turns into continued health loss and later into regeneration through the regenerate
 * coroutine. Update places the camera from the cursor offset, and LateUpdate, which runs after it
 * each frame, refreshes the HUD text and eases the camera toward the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using System.Collections;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using XInputDotNetPure;
/// <summary>
/// Needs a Rigidbody2D and a SpriteRenderer on the same GameObject. Start takes player from
/// GetComponent, Update moves the body by setting its velocity, and damaged_anim tints the sprite.
/// </summary>
public class movement : MonoBehaviour
{

    /// <summary>
    /// Edge latch for the gamepad Back button. A press toggles pause only while this is 0 and then
    /// sets it to 1. It returns to 0 only once Back reads released, so holding the button toggles
    /// pause once instead of every frame.
    /// </summary>
    int pause_buttonstate = 0;

    /// <summary>
    /// Die stops all three reload sounds on a respawn and clears globalvars.reloading, so a reload
    /// cut short by death does not keep playing.
    /// </summary>
    public AudioSource reloadsfx1;
    public AudioSource reloadsfx2;
    public AudioSource reloadsfx3;

    /// <summary>
    /// Start fills this array and tilearr with every active SpriteRenderer and Tilemap in the scene
    /// at the moment it runs.
    /// </summary>
    private SpriteRenderer[] srarr;

    private UnityEngine.Tilemaps.Tilemap[] tilearr;

    public GameObject pausemenu;

    public GameObject gameovrscreen;

    /// <summary>
    /// switchgun shows and hides these weapon objects. In scenes 2, TUTORIAL_ROOM and 9 it toggles
    /// only the glock and the shotgun. Choosing another weapon hides the katana only in scene 5.
    /// </summary>
    public GameObject gun_glock;
    public GameObject gun_shotgun;
    public GameObject gun_ar;
    public GameObject katana;

    /// <summary>
    /// Cooldown for gamepad weapon switching. Update counts it down, and it is set back to 0.2
    /// after each X-button switch, so holding X cycles at most once per 0.2 seconds. Because it
    /// starts at 0.2, the first 0.2 seconds of a scene allow no pad switch.
    /// </summary>
    float gunswitchtimer = 0.2f;
    /// <summary>
    /// One-shot flag. It lets Update force a starting weapon once in scenes 5, MP_LOBBY and 7,
    /// after tutorial_endless_mode_showed is set.
    /// </summary>
    bool rungibgunendless = true;

    /// <summary>
    /// While the player sprints outside scene 9, a copy of this object is instantiated and
    /// activated every time ghosttimer passes 0.2 seconds. A null value simply skips the copies.
    /// </summary>
    public GameObject playerghost;

    /// <summary>
    /// On a respawn, Die moves the player to one element chosen at random. Random.Range with int
    /// arguments excludes its maximum, so the chosen index runs from 0 to Length - 1.
    /// </summary>
    public GameObject[] spawnpointarr;

    /// <summary>
    /// LateUpdate rewrites this text every frame. switchgun shows or hides its parent object to
    /// match whether the chosen weapon uses ammo.
    /// </summary>
    public Text bulletcount;

    public Text currentequipedweapon;

    public Text godmodeactive;

    /// <summary>
    /// In-game cursor object. It is hidden and the system cursor is shown when the game pauses or
    /// the player dies. Update reads its position to offset the camera.
    /// </summary>
    public GameObject cursor;

    public float zoomFactor = 2f;

    public float zoomSpeed = 5f;

    /// <summary>
    /// fancyassdeathfadeout raises the alpha of this overlay step by step until it is fully opaque.
    /// </summary>
    public SpriteRenderer darkoverlay;

    /// <summary>
    /// These objects are deactivated, not destroyed, when the death fade starts.
    /// </summary>
    public GameObject[] uielementstodestroy;

    // rigidbody
    public Rigidbody2D player;

    // camera
    public Camera mainCamera;

    // so we dont continuously get to player attribute
    private Transform playerTransform;

    // so camera can be set back to original size
    private float originalSize;
    private bool zoomedOut;

    /// <summary>
    /// Static, so every instance shares one value. Enemy contact sets it. Leaving contact clears it
    /// outside MP_LOBBY and 7, and so does reaching the regeneration window in scenes 5, MP_LOBBY
    /// and 7. While it is true and the player is moving, Update keeps draining health.
    /// </summary>
    public static bool nearenemy;

    /// <summary>
    /// Paces contact damage. Frame time is added until it reaches 0.02, and the next frame removes
    /// 2 health and resets it. At 60 fps (about 0.0167 s per frame) the values go 0.0167, 0.0333,
    /// then a hit. That is one hit every third frame, or about 40 health per second. It advances
    /// only while the player moves.
    /// </summary>
    private float contactdamagetimer;

    /// <summary>
    /// Paces sprint drain. Frame time is added until it reaches 0.5, and the next frame removes
    /// 0.05 stamina and resets it. At 60 fps a drain lands about every 0.52 seconds, so a full
    /// stamina of 1 lasts about 10 seconds of sprinting.
    /// </summary>
    private float staminadraintimer;
    /// <summary>
    /// Every sprinting frame sets this back to 0. Regeneration steps therefore start only after one
    /// full second without sprint, and then repeat about once per second.
    /// </summary>
    private float staminaregentimer;
    private float ghosttimer;
    /// <summary>
    /// Countdown for health regeneration in scenes 5, MP_LOBBY and 7. Enemy contact sets it to 3
    /// and leaving contact sets it to 0. While it is above 0.5 it falls by the frame time, and
    /// below that regeneration starts. A running regenerate coroutine stops if it sees the value
    /// above 1. The initial 3 means regeneration can begin about 2.5 seconds into the scene.
    /// </summary>
    private float regendelay = 3f;
    /// <summary>
    /// Outside MP_LOBBY and 7, Update holds health at 100 and stamina at 1 until this reaches 4
    /// seconds of scaled time. It does not advance while Time.timeScale is 0.
    /// </summary>
    private float spawnprotection = 0f;

    /// <summary>
    /// Guard that keeps Update from starting a second regenerate coroutine while one is running.
    /// </summary>
    private bool regenerating = false;

    /// <summary>
    /// Guard so a new hit does not restart the red flash while one is showing. The damage itself is
    /// still applied.
    /// </summary>
    private bool damageanimating = false;

    // returns speed based on status of player
    private float Speed()
    {
        // Returns 3 for walking or 5 for sprinting, plus globalvars.bonusspeed, and sets
        // globalvars.isrunning to match as a side effect. With a pad connected only LeftShoulder
        // counts as sprint; without one, keybinds[6] does. Sprint is refused when stamina is 0 or
        // less, or in scene 9. For example, with bonusspeed 1, holding sprint with stamina 0.3
        // returns 6, and with stamina 0 it returns 4.
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Pressed)
            {
                if (globalvars.stamina <= 0)
                {
                    globalvars.isrunning = false;
                    return 3 + globalvars.bonusspeed;
                }
                if (SceneManager.GetActiveScene().buildIndex == 9)
                {
                    globalvars.isrunning = false;
                    return 3 + globalvars.bonusspeed;
                }
                globalvars.isrunning = true;
                return 5 + globalvars.bonusspeed;
            }
            globalvars.isrunning = false;
            return 3 + globalvars.bonusspeed;
        }
        if (Input.GetKey((KeyCode)globalvars.keybinds[6]))
        {
            if (globalvars.stamina <= 0)
            {
                globalvars.isrunning = false;
                return 3 + globalvars.bonusspeed;
            }

            if (SceneManager.GetActiveScene().buildIndex == 9)
            {
                globalvars.isrunning = false;
                return 3 + globalvars.bonusspeed;
            }

            globalvars.isrunning = true;
            return 5 + globalvars.bonusspeed;
        }


        globalvars.isrunning = false;
        return 3 + globalvars.bonusspeed;
    }

    /// <summary>
    /// Captured in Start from the player's sprite, so damaged_anim can restore the colour after the
    /// red flash.
    /// </summary>
    private Color originalcolor;

    /// <summary>
    /// Adds 5 health every 0.7 seconds of scaled time until health reaches at least 100, then
    /// clamps it to 100. For example, from 62 it takes 8 steps (67 up to 102, clamped to 100),
    /// about 5.6 seconds. A new enemy contact sets regendelay to 3, and the check at the top of the
    /// loop then ends the coroutine early.
    /// </summary>
    private IEnumerator regenerate()
    {
        regenerating = true;
        while (globalvars.health < 100)
        {
            // The check runs before each wait. A hit that lands during a wait still lets that
            // step's +5 through, and the next pass of the loop stops.
            if (regendelay > 1f)
            {
                regenerating = false;
                globalvars.health = Mathf.Min(globalvars.health, 100);
                yield break;
            }
            yield return new WaitForSeconds(0.7f);
            globalvars.health += 5;
        }
        if (globalvars.health > 100)
        {
            globalvars.health = 100;
        }
        regenerating = false;
    }

    /// <summary>
    /// Order matters here. The sprite colour and the camera's orthographic size are read from the
    /// objects assigned in the Inspector before player and mainCamera are replaced by GetComponent
    /// and Camera.main.
    /// </summary>
    void Start()
    {
        originalcolor = player.gameObject.GetComponent<SpriteRenderer>().color;
        // AudioListener.pause is global and the pause paths set it to true, so it is cleared for
        // the scene that is starting.
        AudioListener.pause = false;
        globalvars.resetvars();
        if (globalvars.develop == true)
        {
            globalvars.debug();
        }
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            globalvars.totalammo = 90;
        }

        Cursor.visible = false;
        originalSize = mainCamera.orthographicSize;
        player = GetComponent<Rigidbody2D>();
        mainCamera = Camera.main;
        playerTransform = GetComponent<Transform>();

        srarr = GameObject.FindObjectsOfType<SpriteRenderer>();
        tilearr = GameObject.FindObjectsOfType<UnityEngine.Tilemaps.Tilemap>();

        // Scene 11 starts with all three guns and 999 reserve ammo. These are added after
        // resetvars and debug have run.
        if (SceneManager.GetActiveScene().buildIndex == 11)
        {
            globalvars.inventory.Add(globalvars.items.Glock);
            globalvars.inventory.Add(globalvars.items.Shotgun);
            globalvars.inventory.Add(globalvars.items.AR);
            globalvars.totalammo = 999;
        }

        Debug.Log(globalvars.bonusspeed);
    }

    /// <summary>
    /// Deactivates every active Light and the listed UI objects, then raises the overlay alpha by
    /// 0.0025 every 0.05 seconds. From an alpha of 0 that is 400 steps, about 20 seconds, after
    /// which Time.timeScale is set to 0 to freeze the game. The waits use scaled time, and the
    /// pause paths refuse to run while dead, so the fade is not halted by pausing.
    /// </summary>
    private IEnumerator fancyassdeathfadeout()
    {
        foreach (var light in GameObject.FindObjectsOfType<UnityEngine.Light>())
        {
            light.gameObject.SetActive(false);
        }
        foreach (var uiele in uielementstodestroy)
        {
            uiele.gameObject.SetActive(false);
        }
        while (darkoverlay.color.a < 1f)
        {
            yield return new WaitForSeconds(0.05f);
            
            // Clamps the final step so the alpha lands on exactly 1 and the loop condition ends.
            if (darkoverlay.color.a + 0.0025f > 1f)
                darkoverlay.color = new Color(darkoverlay.color.r, darkoverlay.color.g, darkoverlay.color.b, 1f);
            else
                darkoverlay.color = new Color(darkoverlay.color.r, darkoverlay.color.g, darkoverlay.color.b, darkoverlay.color.a + 0.0025f);   
        }
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Has two outcomes. In scene 7 or MP_LOBBY the player respawns at once with fresh stats, and a
    /// death count is stored. Everywhere else death is final. Callers check health before calling,
    /// and the respawn branch resets health to 100, so a fatal hit never leaves the player at 0
    /// health in those scenes.
    /// </summary>
    private void Die()
    {
        if (SceneManager.GetActiveScene().buildIndex == 7 || SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY)
        {
            // respawn the player, only for endless mode.
            int rand = UnityEngine.Random.Range(0, spawnpointarr.Length);
            player.transform.position = spawnpointarr[rand].transform.position;
            // restore player itemstats (health, stamina, ammo)
            globalvars.health = 100;
            // Ammo in each magazine and in reserve is reset to fixed values, not to what the
            // player had before dying.
            globalvars.totalammo = 30;
            globalvars.arbulletsleft = 30;
            globalvars.glockbulletsleft = 15;
            globalvars.shotgunbulletsleft = 2;
            globalvars.stamina = 1f;
            globalvars.reloading = false;
            reloadsfx1.Stop();
            reloadsfx2.Stop();
            reloadsfx3.Stop();
            // The death count is kept in PlayerPrefs as an encrypted string. A missing key starts
            // the count at "1".
            if (PlayerPrefs.GetString("mp_totaldeaths", "") == "")
            {
                PlayerPrefs.SetString("mp_totaldeaths", Encryption.EncryptString("1", globalvars.key));
            }
            else
            {
                int i;
                string str = Encryption.DecryptString(PlayerPrefs.GetString("mp_totaldeaths"), globalvars.key);
                // If the decrypted text does not parse, TryParse leaves i at 0, so the stored
                // count becomes 1.
                int.TryParse(str, out i);
                i += 1;
                str = Encryption.EncryptString(i.ToString(), globalvars.key);
                PlayerPrefs.SetString("mp_totaldeaths", str);
            }
            // Returning here keeps a respawn from ever reaching the game-over path below.
            return;
        }
        // Outside the endless scenes, death is final and happens once: shooting stops and the game
        // over screen shows while the fade runs.
        if (globalvars.dead)
        {
            return;
        }
        globalvars.canshoot = false;
        globalvars.dead = true;
        Cursor.visible = true;
        // The in-game cursor is hidden and the system cursor shown so the game-over screen can be
        // used with the mouse.
        cursor.SetActive(false);
        // do the dying thin
        StartCoroutine(fancyassdeathfadeout());
        gun_glock.SetActive(false);
        gameovrscreen.SetActive(true);
    }

    /// <summary>
    /// In scene MP_LOBBY or 7, a collider tagged enemy_bullet costs 20 health and is destroyed.
    /// Enemy contact there deals no damage, because the enemy branch is only an else of that scene
    /// test. In other scenes, touching an enemy costs 2 health once, sets nearenemy and restarts
    /// the regeneration delay. Update then keeps draining health while the player moves. Any
    /// exception thrown in the handler is caught and ignored.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        try
        {
            Debug.Log(col.collider.name);

            if (SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY || SceneManager.GetActiveScene().buildIndex == 7)
            {
                if (col.collider.CompareTag("enemy_bullet"))
                {
                    // player is shot
                    if (globalvars.health - 20 <= 0)
                    {
                        // A hit that would bring health to 0 or below calls Die without
                        // subtracting. For example, 20 health goes straight to a respawn at 100,
                        // while 21 health drops to 1.
                        Die();
                    }
                    else
                    {
                        if (!damageanimating)
                        {
                            StartCoroutine(damaged_anim());
                        }
                        globalvars.health -= 20;
                    }
                    Destroy(col.collider.gameObject);
                }
            }

            // only change health if player health is greater than two
            else if (col.collider.tag == "enemy")
            {
                // player is in contact with enemy
                // set start hp dmging timer
                if (!gameovrscreen.activeSelf && globalvars.health > 2)
                {
                    if (!damageanimating)
                    {
                        StartCoroutine(damaged_anim());
                    }
                    regendelay = 3f;
                    // The health > 2 check above means this single hit can't take health to 0 or
                    // below. Only the drain in Update can be fatal. Once the game-over screen is
                    // active, contacts no longer hurt.
                    globalvars.health -= 2;
                    nearenemy = true;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// In MP_LOBBY and 7, an enemy_bullet still touching the player is destroyed without dealing
    /// more damage.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
    {
        try
        {
            Debug.Log(col.collider.name);

            if (SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY || SceneManager.GetActiveScene().buildIndex == 7)
            {
                if (col.collider.CompareTag("enemy_bullet"))
                {
                    Destroy(col.collider.gameObject);
                }
            }
        }
        catch (Exception)
        {

        }

       
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        try
        {
            Debug.Log(col.collider.name);

            // In scenes 6 and 7, leaving contact does not clear nearenemy or reset regendelay.
            if (SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY)
            {
                // ignore
            }
            else if(SceneManager.GetActiveScene().buildIndex == 7)
            {
                // ignore
            }
            else if (col.collider.tag == "enemy" && !gameovrscreen.activeSelf)
            {
                // player is no longer in contact with enemy
                // reset hp dmging timer
                regendelay = 0f;
                // After the game-over screen appears, leaving contact no longer changes regendelay
                // or nearenemy.
                nearenemy = false;
            }
        }
        catch(Exception)
        {
        }
        
    }


    /// <summary>
    /// Runs after Update each frame. In god mode, health and stamina are set back to full here,
    /// which overwrites any damage applied earlier in the frame before it is drawn.
    /// </summary>
    void LateUpdate()
    {
       

        if (globalvars.god)
        {
            godmodeactive.text = "god mode is active";
            globalvars.health = 100;
            globalvars.stamina = 1f;
        }
        else
        {
            godmodeactive.text = "";
        }

       

        if (SceneManager.GetActiveScene().buildIndex != 2 && SceneManager.GetActiveScene().buildIndex != scenes.TUTORIAL_ROOM && SceneManager.GetActiveScene().buildIndex != 9)
        {
            switch (globalvars.equipedgun)
            {
                case (int)globalvars.items.Glock:
                    bulletcount.text = "ammo: " + globalvars.glockbulletsleft + " \\ " + globalvars.totalammo;
                    break;
                case (int)globalvars.items.Shotgun:
                    bulletcount.text = "ammo: " + globalvars.shotgunbulletsleft + " \\ " + globalvars.totalammo;
                    break;
                case (int)globalvars.items.AR:
                    bulletcount.text = "ammo: " + globalvars.arbulletsleft + " \\ " + globalvars.totalammo;
                    break;
                case (int)globalvars.items.Katana:
                    bulletcount.text = "";
                    break;
                default:
                    bulletcount.text = "";
                    break;
            }
        }
        else
        {
            // These scenes track the weapon in tempeqgun (1 for the glock, 2 for the shotgun).
            // With tempeqgun 0 no case matches and the label keeps its previous text.
            switch (globalvars.tempeqgun)
            {
                case 1:
                    bulletcount.text = "ammo: " + globalvars.glockbulletsleft + " \\ " + globalvars.totalammo;
                    break;
                case 2:
                    bulletcount.text = "ammo: " + globalvars.shotgunbulletsleft + " \\ " + globalvars.totalammo;
                    break;
            }
        }


        // The ammo label above follows tempeqgun in scenes 2, 8 and 9, as switchgun does; this
        // weapon label follows equipedgun in every scene.
        currentequipedweapon.text = Enum.GetName(typeof(globalvars.items), globalvars.equipedgun);
        Vector3 newpos = new Vector3(playerTransform.position.x, playerTransform.position.y, -100);
        // Moves the camera 12.5% of the remaining distance toward the player per frame, at a depth
        // of -100. For example, a gap of 8 units closes by 1 unit this frame. It starts from the
        // position Update set from the cursor offset, so the two placements combine each frame.
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, newpos, 0.125f);

        if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            // endless mode
            if (globalvars.dead)
            {
                globalvars.discord_status = "";
            }
            else
            {
                // Shows one less than globalvars.wave. For example, wave 4 produces "wave - 3".
                globalvars.discord_status = string.Format("Playing Endless mode ;; wave - {0}", globalvars.wave - 1);
            }
        }
    }

    /// <summary>
    /// With a pad connected, returns the left stick's X (from -1 to 1) times Speed. Otherwise
    /// keybinds[2] gives a negative value and keybinds[3] a positive one. When both keys are held,
    /// keybinds[2] wins, except on the frame keybinds[3] is first pressed, which returns 0. Update
    /// normalizes the result, so only its sign and direction matter.
    /// </summary>
    private float horiz()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            return GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X * Speed();
        }
        if (Input.GetKey((KeyCode)globalvars.keybinds[2]) && Input.GetKeyDown((KeyCode)globalvars.keybinds[3]))
        {
            return 0;
        }
        else if (Input.GetKey((KeyCode)globalvars.keybinds[2]))
        {
            return -1 * Speed();
        }
        else if (Input.GetKey((KeyCode)globalvars.keybinds[3]))
        {
            return 1 * Speed();
        }
        return 0;
    }

    /// <summary>
    /// Mirrors horiz for the vertical axis, with keybinds[0] as positive and keybinds[1] as
    /// negative. The else-if order lets keybinds[1] win when both keys are held, except on the
    /// frame keybinds[1] is first pressed while keybinds[0] is held, which returns 0.
    /// </summary>
    private float vert()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            return GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y * Speed();
        }
        if (Input.GetKey((KeyCode)globalvars.keybinds[0]) && Input.GetKeyDown((KeyCode)globalvars.keybinds[1]))
        {
            return 0;
        }
        else if (Input.GetKey((KeyCode)globalvars.keybinds[1]))
        {
            return -1 * Speed();
        }
        else if (Input.GetKey((KeyCode)globalvars.keybinds[0]))
        {
            return 1 * Speed();
        }
        return 0;
    }

    private void OnApplicationFocus(bool focus)
    {
        // when focus is false, game minimized
        if (!focus)
        {
            // Losing focus does not pause while pausing is blocked, while waiting for pad buttons
            // to be released, or after death.
            if (globalvars.cantpause)
            {
                return;
            }
            if (globalvars.waituntilnobuttonspressed)
            {
                return;
            }

            if (globalvars.dead)
            {
                return;
            }

            if (SceneManager.GetActiveScene().buildIndex == 2 || SceneManager.GetActiveScene().buildIndex == 5 || SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY ||
                SceneManager.GetActiveScene().buildIndex == 7 || SceneManager.GetActiveScene().buildIndex == scenes.TUTORIAL_ROOM || SceneManager.GetActiveScene().buildIndex == 9 || SceneManager.GetActiveScene().buildIndex == 11)
            {
                // In the listed scenes, losing focus pauses the game. AudioListener.pause is set
                // to true directly rather than toggled, so audio stays paused even if the game was
                // already paused.
                Cursor.visible = true;
                cursor.SetActive(false);
                globalvars.paused = true;
                Cursor.lockState = CursorLockMode.None;
                Time.timeScale = 0;
                pausemenu.SetActive(true);
                AudioListener.pause = true;
            }
        }
    }

    /// <summary>
    /// Runs every frame, even while paused, because Update still runs at a timeScale of 0. Timers
    /// then see a deltaTime of 0. It handles, in order: input latches, cooldown timers, pause and
    /// weapon-switch input, the forced starting weapon, regeneration, spawn protection, movement
    /// and stamina, and finally the camera offset.
    /// </summary>
    private void Update()
    {
        if (globalvars.waituntilnobuttonspressed)
        {
            // Pause input stays blocked until the controller reports no button held, which stops a
            // press carried over from a menu from pausing at once.
            if (!controllerutils.controlleranykeypressed())
            {
                globalvars.waituntilnobuttonspressed = false;
            }
        }

        if (globalvars.waittillkeyuppause)
        {
            // wait till key is released and then globalvars.cantpause = false
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released || Input.GetKeyUp((KeyCode)globalvars.keybinds[(int)keybind.BACK]))
            {
                // key is released
                globalvars.cantpause = false;
                // cantpause is lifted once the Back button is released on the pad, or the keyboard
                // back key is released this frame.
                globalvars.waittillkeyuppause = false;
            }
        }

        // Shared cooldowns counted down here. They can end slightly below 0, and other code only
        // needs them to be at 0 or less.
        if (globalvars.doorinteracttimer > 0)
        {
            globalvars.doorinteracttimer -= Time.deltaTime;
        }
        if (gunswitchtimer > 0)
        {
            gunswitchtimer -= Time.deltaTime;
        }

        if (globalvars.uiopennclosetimer > 0)
        {
            globalvars.uiopennclosetimer -= Time.deltaTime;
        }

        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed && !globalvars.cantpause && !globalvars.dead && !globalvars.waituntilnobuttonspressed)
            {
                if (globalvars.paused == true)
                {
                    // Pad resume also disables uicontrollerbrowse and restores canmove, which the
                    // keyboard path leaves alone. A pad pause keeps the system cursor hidden,
                    // while a keyboard pause shows it.
                    if (pause_buttonstate == 0)
                    {
                        uicontrollerbrowse.disabled = true;
                        Cursor.visible = false;
                        cursor.SetActive(true);
                        globalvars.paused = false;
                        pausemenu.SetActive(false);
                        globalvars.canmove = true;
                        Time.timeScale = 1;
                        pause_buttonstate = 1;
                        // The audio toggle depends on AudioListener.pause matching
                        // globalvars.paused. Every pause and resume path in this class sets the
                        // two together.
                        pauseunpausegamevol();
                    }
                }
                else
                {
                    if (pause_buttonstate == 0)
                    {
                        uicontrollerbrowse.disabled = false;
                        Cursor.visible = false;
                        cursor.SetActive(false);
                        globalvars.paused = true;
                        globalvars.canmove = false;
                        Cursor.lockState = CursorLockMode.None;
                        pausemenu.SetActive(true);
                        Time.timeScale = 0;
                        pause_buttonstate = 1;
                        pauseunpausegamevol();
                    }
                }
            } else if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released)
            {
                pause_buttonstate = 0;
            }

            // Pad switching is refused while paused or reloading, and is paced by gunswitchtimer.
            if (GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Pressed && !globalvars.paused && !globalvars.reloading && gunswitchtimer <= 0)
            {
                switchgun();
                gunswitchtimer = 0.2f;
            }

        }
        else
        {
            if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.BACK]) && !globalvars.cantpause && !globalvars.dead && !globalvars.waituntilnobuttonspressed)
            {

                if (globalvars.paused == true)
                {
                    // hide the cursor
                    // unfreeze all the things
                    Cursor.visible = false;
                    cursor.SetActive(true);
                    globalvars.paused = false;
                    Time.timeScale = 1;
                    pausemenu.SetActive(false);
                    // resume the game audio
                    pauseunpausegamevol();

                }
                else
                {
                    // show the cursor
                    // freeze everything
                    Cursor.visible = true;
                    cursor.SetActive(false);
                    globalvars.paused = true;
                    Cursor.lockState = CursorLockMode.None;
                    Time.timeScale = 0;
                    pausemenu.SetActive(true);
                    // pause the game audio
                    pauseunpausegamevol();
                }

            }

            // The keyboard uses GetKeyDown, so each key press switches once and needs no cooldown.
            if (Input.GetKeyDown((KeyCode)globalvars.keybinds[7]) && !globalvars.paused && !globalvars.reloading)
            {
                switchgun();
            }

        }


        

        if (globalvars.tutorial_endless_mode_showed)
        {
            if (SceneManager.GetActiveScene().buildIndex == 5 || SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY || SceneManager.GetActiveScene().buildIndex == 7) 
            {
                if (rungibgunendless)
                {
                    // Sets equipedgun to 2 so that switchgun advances it to 3 and equips that
                    // weapon if it is owned, or keeps advancing if it is not.
                    globalvars.equipedgun = 2;
                    switchgun();
                    rungibgunendless = false;
                }
            }
        }

        if (((SceneManager.GetActiveScene().buildIndex == 5)) || ((SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY)) || ((SceneManager.GetActiveScene().buildIndex == 7)))
        {
            // Contact with an enemy sets regendelay to 3, so regeneration starts about 2.5 seconds
            // after the last hit. Leaving contact sets it to 0, so regeneration starts on the next
            // frame.
            if (regendelay > 0.5)
            {
                regendelay -= Time.deltaTime;
            }
            else
            {
                // start regen
                if (!regenerating)
                {
                    StartCoroutine(regenerate());
                }
                // nearenemy is cleared once the regeneration window is reached. Contact drain
                // stops about 2.5 seconds after the last collision began, even if the enemy is
                // still touching.
                nearenemy = false;
            }
        }

        if (SceneManager.GetActiveScene().buildIndex != scenes.MP_LOBBY && SceneManager.GetActiveScene().buildIndex != 7)
        {
            // Spawn protection: health and stamina are held full for the first 4 seconds of scaled
            // time. In MP_LOBBY and 7 the timer is held at 0 instead.
            if (spawnprotection < 4f)
            {
                globalvars.stamina = 1;
                globalvars.health = 100;
                spawnprotection += Time.deltaTime;
            }
        }
        else
        {
            spawnprotection = 0f;
        }

        if (globalvars.canmove == true)
        {
            // controller support
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    // In scene 9 the whole sprint branch is skipped, so stamina regenerates as if
                    // the player were not sprinting.
                    if (SceneManager.GetActiveScene().buildIndex != 9)
                    {
                        // create a clone
                        if (ghosttimer > 0.2)
                        {
                            if (playerghost != null)
                            {
                                Instantiate(playerghost).SetActive(true);
                            }
                            ghosttimer = 0;
                        }
                        else
                        {
                            ghosttimer += Time.deltaTime;
                        }
                        staminaregentimer = 0;
                        // decrease stamina when running
                        if (staminadraintimer < 0.5f)
                        {
                            staminadraintimer += Time.deltaTime;
                            // The jump skips stamina regeneration for this frame. staminaregentimer was
                            // reset, so regeneration waits a full second after the sprint is
                            // released.
                            goto padmovement;
                        }
                        // With issonicc set, sprint costs no stamina, but the regeneration timer
                        // is still reset each frame.
                        if (!globalvars.issonicc)
                        {
                            // Stamina is clamped at 0. For example, 0.03 becomes 0, not -0.02. At
                            // 0, Speed returns the walking speed, but while the button stays held,
                            // copies still spawn and regeneration stays blocked.
                            if (globalvars.stamina - 0.05f <= 0)
                            {
                                globalvars.stamina = 0;
                            }
                            else
                            {
                                globalvars.stamina -= 0.05f;
                            }
                        }
                        staminadraintimer = 0;
                        goto padmovement;
                    }
                }
                // Resetting ghosttimer makes the first copy of the next sprint appear 0.2 seconds
                // after it starts.
                if (ghosttimer != 0)
                {
                    ghosttimer = 0f;
                }
                // increase stamina every second when not sprinting
                if (staminaregentimer < 1f)
                {
                    staminaregentimer += Time.deltaTime;
                }
                else
                {
                    // One regeneration step: stamina at or below 0.8 gains 0.2, and anything above
                    // 0.8 is set to 1. For example, 0.35 goes to 0.55, 0.75, 0.95 and then 1, one
                    // step per second.
                    if ((globalvars.stamina + 0.2) > 1)
                    {
                        if (globalvars.stamina_boost)
                        {
                            // With stamina_boost set, stamina above 1 is kept, capped at 1.2. Once
                            // stamina is below 1 the boost is cleared without a gain this step.
                            // For example, 0.9 with the boost stays 0.9, then becomes 1 a second
                            // later.
                            if (globalvars.stamina > 1.2f)
                            {
                                globalvars.stamina = 1.2f;
                            }
                            if (globalvars.stamina < 1f)
                            {
                                globalvars.stamina_boost = false;
                            }
                        }
                        else
                        {
                            globalvars.stamina = 1;
                        }
                    }
                    else
                    {
                        if (globalvars.stamina <= 0.8)
                        {
                            globalvars.stamina += 0.2f;
                        }
                    }
                    staminaregentimer = 0;
                }
            padmovement:
                float horizMove = horiz();
                float vertMove = vert();
                // Normalizing gives full speed in any direction. A half-tilted stick moves as fast
                // as a full tilt, and diagonals are no faster than straight moves.
                Vector2 movementVector = new Vector2(horizMove, vertMove).normalized;
                if (movementVector != Vector2.zero)
                {
                    // Player IS moving
                    if (!globalvars.isincutscene)
                    {
                        // During a cutscene the velocity is left as it is, but the contact drain
                        // below still runs.
                        player.velocity = movementVector * Speed();
                    }
                    if (nearenemy == true && !globalvars.god == true)
                    {
                        // close to enemys, start hp dmging
                        if (contactdamagetimer < 0.02)
                        {
                            contactdamagetimer += Time.deltaTime;
                        }
                        else
                        {
                            // Health is reduced before Die is called, so it can read 0 or below
                            // until the respawn sets it back to 100.
                            if (globalvars.health - 2 <= 0)
                            {
                                globalvars.health -= 2;
                                Die();
                            }
                            else
                            {
                                globalvars.health -= 2;
                            }
                            contactdamagetimer = 0;
                        }
                    }
                }
                else
                {
                    // Player is NOT moving
                    if (!globalvars.isincutscene)
                    {
                        player.velocity = Vector2.zero;
                        player.transform.position = player.transform.position;
                    }
                }
            }
            else
            {
                // keyboardsupport
                if (Input.GetKey((KeyCode)globalvars.keybinds[6])) // if sprinting
                {
                    // The keyboard path repeats the pad logic above, with keybinds[6] as the
                    // sprint key.
                    if (SceneManager.GetActiveScene().buildIndex != 9)
                    {
                        // create a clone
                        if (ghosttimer > 0.2)
                        {
                            if (playerghost != null)
                            {
                                Instantiate(playerghost).SetActive(true);
                            }
                            ghosttimer = 0;
                        }
                        else
                        {
                            ghosttimer += Time.deltaTime;
                        }
                        staminaregentimer = 0;
                        // decrease stamina when running
                        if (staminadraintimer < 0.5f)
                        {
                            staminadraintimer += Time.deltaTime;
                            goto keyboardmovement;
                        }
                        if (!globalvars.issonicc)
                        {
                            if (globalvars.stamina - 0.05f <= 0)
                            {
                                globalvars.stamina = 0;
                            }
                            else
                            {
                                globalvars.stamina -= 0.05f;
                            }
                        }
                        staminadraintimer = 0;
                        goto keyboardmovement;
                    }
                }
                if (ghosttimer != 0)
                {
                    ghosttimer = 0f;
                }
                // increase stamina every second when not sprinting
                if (staminaregentimer < 1f)
                {
                    staminaregentimer += Time.deltaTime;
                } else
                {
                    if ((globalvars.stamina + 0.2) > 1)
                    {
                        if (globalvars.stamina_boost)
                        {
                            if (globalvars.stamina > 1.2f)
                            {
                                globalvars.stamina = 1.2f;
                            }
                            if (globalvars.stamina < 1f)
                            {
                                globalvars.stamina_boost = false;
                            }
                        } else
                        {
                            globalvars.stamina = 1;
                        }
                    } else
                    {
                        if (globalvars.stamina <= 0.8)
                        {
                            globalvars.stamina += 0.2f;
                        }
                    }
                    staminaregentimer = 0;
                }
            keyboardmovement:
                float horizMove = horiz();
                float vertMove = vert();
                Vector2 movementVector = new Vector2(horizMove, vertMove).normalized;
                if (movementVector != Vector2.zero)
                {
                    // Player IS moving
                    if (!globalvars.isincutscene)
                    {
                        player.velocity = movementVector * Speed();
                    }
                    if (nearenemy == true && !globalvars.god == true)
                    {
                        // close to enemys, start hp dmging
                        if (contactdamagetimer < 0.02)
                        {
                            contactdamagetimer += Time.deltaTime;
                        }
                        else
                        {
                            if (globalvars.health - 2 <= 0)
                            {
                                globalvars.health -= 2;
                                Die();
                            }
                            else
                            {
                                globalvars.health -= 2;
                            }
                            contactdamagetimer = 0;
                        }
                    }
                }
                else
                {
                    // Player is NOT moving
                    if (!globalvars.isincutscene)
                    {
                        player.velocity = Vector2.zero;
                    }
                }
            }

            if (!globalvars.paused)
            {
                Vector3 offset = mainCamera.transform.position - cursor.transform.position;
                float maxoffset = 5f;
                Vector3 finaloffset = Vector3.ClampMagnitude(offset, maxoffset);
                // The camera goes to the player's position plus the camera-to-cursor vector,
                // capped at 5 units, at a depth of -180. For example, with the camera at (0,0) and
                // the cursor at (6,8), the offset (-6,-8) is scaled to (-3,-4). LateUpdate then
                // eases this position toward the player.
                Vector3 pos = player.transform.position + finaloffset;
                mainCamera.transform.position = new Vector3(pos.x, pos.y, -180);
            }
        }
    }

    /// <summary>
    /// Has two modes. In scenes 2, TUTORIAL_ROOM and 9 it cycles tempeqgun between the glock (1)
    /// and the shotgun (2). Everywhere else it advances equipedgun through five indices and shows
    /// the matching weapon object.
    /// </summary>
    private void switchgun()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2 || SceneManager.GetActiveScene().buildIndex == scenes.TUTORIAL_ROOM || SceneManager.GetActiveScene().buildIndex == 9)
        {
            if (globalvars.inventory.ToArray().Length < 1)
            {
                return;
            }
            // From 0 it goes to 1, from 1 to 2, and from 2 back to 1. Each step happens only if
            // the target item is owned; otherwise tempeqgun and the weapon objects stay as they
            // are.
            if (globalvars.tempeqgun == 0)
            {
                if (globalvars.inventory.Contains(globalvars.items.Glock))
                {
                    bulletcount.transform.parent.gameObject.SetActive(true);
                    globalvars.canshoot = true;
                    globalvars.tempeqgun = 1;
                    gun_shotgun.SetActive(false);
                    gun_glock.SetActive(true);
                }
            }
            else if (globalvars.tempeqgun == 1)
            {
                if (globalvars.inventory.Contains(globalvars.items.Shotgun))
                {
                    bulletcount.transform.parent.gameObject.SetActive(true);
                    globalvars.canshoot = true;
                    globalvars.tempeqgun = 2;
                    gun_shotgun.SetActive(true);
                    gun_glock.SetActive(false);
                }
            }
            else if (globalvars.tempeqgun == 2)
            {
                if (globalvars.inventory.Contains(globalvars.items.Glock))
                {
                    bulletcount.transform.parent.gameObject.SetActive(true);
                    globalvars.canshoot = true;
                    globalvars.tempeqgun = 1;
                    gun_shotgun.SetActive(false);
                    gun_glock.SetActive(true);
                }
            }

            return;
        }

        // The index wraps with % 5, so 4 goes to 0. canshoot is cleared first, so an index that
        // matches no case leaves shooting disabled.
        globalvars.equipedgun = (globalvars.equipedgun + 1) % 5;
        globalvars.canshoot = false;
        switch (globalvars.equipedgun)
        {
            case (int)globalvars.items.None:
                bulletcount.transform.parent.gameObject.SetActive(false);
                gun_glock.SetActive(false);
                gun_shotgun.SetActive(false);
                gun_ar.SetActive(false);
                if (SceneManager.GetActiveScene().buildIndex == 5)
                {
                    katana.SetActive(false);

                }
                globalvars.canshoot = false;
                break;
            case (int)globalvars.items.Glock:
                // if glock is in inventory, we update the guns
                if (!globalvars.inventory.Contains(globalvars.items.Glock))
                {
                    // if not, we switch weapon!
                    switchgun();
                }
                else
                {
                    bulletcount.transform.parent.gameObject.SetActive(true);
                    gun_glock.SetActive(true);
                    gun_shotgun.SetActive(false);
                    gun_ar.SetActive(false);
                    if (SceneManager.GetActiveScene().buildIndex == 5)
                    {
                        katana.SetActive(false);

                    }
                    globalvars.canshoot = true;
                }
                break;
            case (int)globalvars.items.Shotgun:
                if (!globalvars.inventory.Contains(globalvars.items.Shotgun))
                {
                    // if not, we switch weapon!
                    switchgun();
                }
                else
                {
                    bulletcount.transform.parent.gameObject.SetActive(true);
                    gun_glock.SetActive(false);
                    gun_shotgun.SetActive(true);
                    gun_ar.SetActive(false);
                    if (SceneManager.GetActiveScene().buildIndex == 5)
                    {
                        katana.SetActive(false);

                    }
                    globalvars.canshoot = true;
                }
                break;
            case (int)globalvars.items.AR:
                if (!globalvars.inventory.Contains(globalvars.items.AR))
                {
                    // if not, we switch weapon!
                    switchgun();
                }
                else
                {
                    bulletcount.transform.parent.gameObject.SetActive(true);
                    gun_glock.SetActive(false);
                    gun_shotgun.SetActive(false);
                    gun_ar.SetActive(true);
                    if (SceneManager.GetActiveScene().buildIndex == 5)
                    {
                        katana.SetActive(false);

                    }
                    globalvars.canshoot = true;
                }
                break;
            case (int)globalvars.items.Katana:
                if (!globalvars.inventory.Contains(globalvars.items.Katana))
                {
                    // if not, we switch weapon!
                    switchgun();
                } else
                {
                    bulletcount.transform.parent.gameObject.SetActive(false);
                    gun_glock.SetActive(false);
                    gun_shotgun.SetActive(false);
                    gun_ar.SetActive(false);
                    // Unlike the other cases, the katana is shown here without checking the scene.
                    katana.SetActive(true);
                    globalvars.canshoot = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Flips the global audio pause instead of setting a value, so it must be called exactly once
    /// per pause or resume.
    /// </summary>
    private void pauseunpausegamevol()
    {
        // toggle audio pause
        if (AudioListener.pause)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
    }

    /// <summary>
    /// Tints the player sprite pure red for 0.2 seconds of scaled time, then restores the colour
    /// captured in Start.
    /// </summary>
    private IEnumerator damaged_anim()
    {
        damageanimating = true;
        player.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        yield return new WaitForSeconds(0.2f);
        player.gameObject.GetComponent<SpriteRenderer>().color = originalcolor;
        damageanimating = false;
    }

}
