/*
 * Runs a door that ends an endless run once the player has 10,000 mana. Entering the trigger sets
 * near and shows a prompt worded for the gamepad or the keyboard. Update then takes the A button
 * when a pad is connected, or the interact key otherwise. A paid use locks player control, hides
 * the cursor object, submits the kill count as a PlayFab statistic, marks the endless achievement
 * and starts loadout, which fades and loads build scene 1. Without enough mana only the locked
 * sound plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class magicdoor : MonoBehaviour
{
    public Text message;
    public AudioSource locked;
    public AudioSource unlocked;
    bool near;
    /// <summary>
    /// Latch for the pad's A button: 1 after a press is handled, back to 0 once A reads released,
    /// so holding A acts once.
    /// </summary>
    int buttonstate;
    public RawImage transition;

    public GameObject cursor;
    void Update()
    {
        if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
        {
            if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Pressed && near && buttonstate == 0)
            {
                if (globalvars.mana >= 10000)
                {
                    globalvars.canmove = false;
                    globalvars.cantpause = true;
                    globalvars.canshoot = false;
                    this.cursor.SetActive(false);

                    try
                    {
                        // The statistic carries the current kill total; the try lets the door open
                        // even if building or sending the request throws.
                        var request = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest { Statistics = new List<PlayFab.ClientModels.StatisticUpdate> {

                new PlayFab.ClientModels.StatisticUpdate { StatisticName = "endless_mode_totalkill", Value = globalvars.kills },

    }
                        };
                        // The update is sent only when anticheat.ischeating() returns false; its
                        // result arrives later through onleaderboard_update or onerror, which only
                        // log it.
                        if (!anticheat.ischeating())
                        {
                            PlayFab.PlayFabClientAPI.UpdatePlayerStatistics(request, onleaderboard_update, onerror);
                        }

                    }
                    catch (System.Exception)
                    {
                    }
                    unlocked.Play();
                    settingsachivmentloader.endlessbeat(2);
                    StartCoroutine(loadout());
                    // The door opens once; further presses during the fade do nothing.
                    near = false;
                }
                else
                {
                    locked.Play();
                }
                // Set for both outcomes, so a held A does not replay the locked sound every frame
                // either.
                buttonstate = 1;

            }
            else if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Released)
            {
                buttonstate = 0;
            }
        }
        else if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]) && near)
        {
            // The keyboard path needs no latch, since GetKeyDown is true only on the frame the key
            // goes down.
            if (globalvars.mana >= 10000)
            {
                globalvars.canmove = false;
                globalvars.cantpause = true;
                globalvars.canshoot = false;
                this.cursor.SetActive(false);

                try
                {
                    var request = new PlayFab.ClientModels.UpdatePlayerStatisticsRequest { Statistics = new List<PlayFab.ClientModels.StatisticUpdate> {

                new PlayFab.ClientModels.StatisticUpdate { StatisticName = "endless_mode_totalkill", Value = globalvars.kills },

    }
                    };
                    if (!anticheat.ischeating())
                    {
                        PlayFab.PlayFabClientAPI.UpdatePlayerStatistics(request, onleaderboard_update, onerror);
                    }

                }
                catch (System.Exception)
                {
                }
                unlocked.Play();
                settingsachivmentloader.endlessbeat(2);
                StartCoroutine(loadout());
                near = false;
            }
            else
            {
                locked.Play();
            }
        }
    }
    void onerror(PlayFab.PlayFabError result)
    {

        Debug.Log(result.GenerateErrorReport());
    }
    void onleaderboard_update(PlayFab.ClientModels.UpdatePlayerStatisticsResult result)
    {
        Debug.Log(result.ToJson());
    }

    IEnumerator loadout()
    {
        // Waiting on the fade delays the scene load until the fade coroutine finishes; the system
        // cursor is then unlocked and shown before the load.
        yield return StartCoroutine(utils.FadeIn(transition, 0.5f));
        this.cursor.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// The prompt is chosen by mana at entry time; gaining mana while inside does not refresh it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = true;
            if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
            {
                if (globalvars.mana >= 10000)
                {
                    StartCoroutine(utils.send_notification("Press A to use the door.", message));
                }
                else if (globalvars.mana < 10000)
                {
                    StartCoroutine(utils.send_notification("You need 10,000 mana to use the door.", message));
                }
            }
            else
            {
                if (globalvars.mana >= 10000)
                {
                    StartCoroutine(utils.send_notification("Press " + System.Enum.GetName(typeof(KeyCode), globalvars.keybinds[(int)keybind.INTERACT]) + " to use the door.", message));
                }
                else if (globalvars.mana < 10000)
                {
                    StartCoroutine(utils.send_notification("You need 10,000 mana to use the door.", message));
                }
            }

        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }

}
