/*
 * Moves the player to a fixed point when they are inside this trigger and press interact, with a
 * screen fade around the move. The trigger callbacks keep near matching whether the player is
 * inside. Update reads the gamepad when one is connected and the keyboard binding otherwise.
 * teleport runs the fade, the move and the fade back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class darkroom : MonoBehaviour
{
    public RawImage transition;
    public Vector2 teleportto;
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }
    bool near;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = true;
            // The prompt and the stored player happen on the first entry only, since player is
            // never cleared.
            if (player == null)
            {



                if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
                {
                    StartCoroutine(utils.send_notification("Press A to crawl through this crack wall.", messagetext));
                }
                else
                {
                    StartCoroutine(utils.send_notification("Press " + System.Enum.GetName(typeof(KeyCode), globalvars.keybinds[(int)keybind.INTERACT]) + " to crawl through this crack wall.", messagetext));
                }
                player = collision.gameObject;
            }
        }
    }
    public Text messagetext;
    GameObject player;
    // Update is called once per frame
    void Update()
    {
        if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
        {
            if (near)
            {
                // A is read as held here, so while the shared door timer set in teleport stays
                // above zero, a held button starts no further runs.
                if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Pressed && globalvars.doorinteracttimer <= 0)
                {
                    StartCoroutine(teleport());
                }
            }
        }
        else if (near && Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]))
        {
            StartCoroutine(teleport());
        }
    }
    IEnumerator teleport()
    {
        // Set before the first yield, so the check in Update sees it on the next frame.
        globalvars.doorinteracttimer = 1.5f;
        yield return utils.FadeIn(transition, 0.5f);
        player.transform.position = new Vector3(teleportto.x, teleportto.y, player.transform.position.z);
        yield return utils.FadeOut(transition, 0.5f);
    }
    
    
}
