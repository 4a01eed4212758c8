/*
 * Lets the player use a door from inside its trigger. Entering records the player object and sets
 * near, and each frame Update reads either the first XInput pad or the keyboard INTERACT binding.
 * An unlocked door plays its sound and starts teleport, which fades the transition image in, moves
 * the player to teleportto and fades back out. A locked door shows a notification instead, with a
 * different line when the inventory holds a door key. The first frame near the door shows an
 * interaction hint once. Only the pad path checks the shared globalvars.doorinteracttimer, which
 * teleport and the pad's locked messages set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class door : MonoBehaviour
{
    public RawImage transition;
    public Text message;
    public Vector2 teleportto;
    public bool isunlocked;
    public AudioSource doorsfx;

    /// <summary>
    /// Cached from the first Player collider to enter and never replaced; teleport moves this
    /// object.
    /// </summary>
    GameObject player;
    bool messageshown;
    /// <summary>
    /// Set once the hint has been shown, so the hint appears only the first time the player is
    /// near.
    /// </summary>
    bool interactmsgshown;
    bool near;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            if(player == null)
            {
                player = collision.gameObject;
            }
            near = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }
    void Update()
    {
        if(GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (near && isunlocked)
            {
                // A is polled as held, not as a new press, so the shared doorinteracttimer must be
                // 0 or below for this to fire; teleport raises it to 1.5.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && globalvars.doorinteracttimer <= 0)
                {
                    doorsfx.PlayOneShot(doorsfx.clip);
                    StartCoroutine(teleport());
                    return;
                }
            }
            // Checked before the plain locked branch, so a player carrying the door key gets the
            // key message instead of the locked one; the return keeps both from firing in one
            // frame.
            if (near && !isunlocked)
            {
                if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && globalvars.inventory.Contains(globalvars.items.Doorkey) && globalvars.doorinteracttimer <= 0)
                {
                    StartCoroutine(utils.send_notification("The key dosent fit.", message));
                    doorsfx.PlayOneShot(doorsfx.clip);
                    // A held A would retrigger this message every frame; the timer check blocks
                    // the next try until the timer is back at 0 or below.
                    globalvars.doorinteracttimer = 0.5f;
                    return;
                }
            }
            if (near && !isunlocked)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && globalvars.doorinteracttimer <= 0)
                {
                    StartCoroutine(utils.send_notification("This door is locked.", message));
                    doorsfx.PlayOneShot(doorsfx.clip);
                    globalvars.doorinteracttimer = 0.5f;
                    return;
                }
            }
            // Reached only when no interaction fired this frame, since every interaction branch
            // above returns first.
            if(near && !messageshown && !interactmsgshown)
            {
                interactmsgshown = true;
                StartCoroutine(utils.send_notification("Press A to try to open this door.", message));
                return;
            }
        }
        else
        {
            if (near && isunlocked)
            {
                // GetKeyDown fires once per press, so this branch needs no timer.
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]))
                {
                    doorsfx.PlayOneShot(doorsfx.clip);
                    StartCoroutine(teleport());
                    return;
                }
            }
            if (near && !isunlocked)
            {
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]) && globalvars.inventory.Contains(globalvars.items.Doorkey))
                {
                    StartCoroutine(utils.send_notification("The key dosent fit.", message));
                    doorsfx.PlayOneShot(doorsfx.clip);
                    return;
                }
            }
            if (near && !isunlocked)
            {
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]))
                {
                    StartCoroutine(utils.send_notification("This door is locked.", message));
                    doorsfx.PlayOneShot(doorsfx.clip);
                    return;
                }
            }
            if (near && !messageshown && !interactmsgshown)
            {
                interactmsgshown = true;
                // The hint names the bound key by casting its stored integer to a KeyCode name.
                StartCoroutine(utils.send_notification($"Press {Enum.GetName(typeof(KeyCode), globalvars.keybinds[(int)keybind.INTERACT])} to try to open this door.", message));
            }
        }
    }
    IEnumerator teleport()
    {
        // Set before fading, so the pad branch's timer check fails while this teleport is under
        // way.
        globalvars.doorinteracttimer = 1.5f;
        yield return utils.FadeIn(transition, 0.5f);
        // Moved while the screen is faded in, keeping the player's current z so its depth doesn't
        // change.
        player.transform.position = new Vector3(teleportto.x, teleportto.y, player.transform.position.z);
        yield return utils.FadeOut(transition, 0.5f);
    }
}
