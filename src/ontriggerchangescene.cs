/*
 * Starts a fade into the tutorial room when the player stands in this trigger and presses
 * interact, A on a connected pad or the bound key otherwise. The transition freezes movement,
 * fades over 2 seconds, clears the tutorial gun flags and globals, then loads the tutorial scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Random = System.Random;
using Microsoft.Win32;
using PlayFab.ClientModels;
using PlayFab;
using UnityEngine.EventSystems;
using XInputDotNetPure;

public class ontriggerchangescene : MonoBehaviour
{
    bool transitioned = false;
    int pressed = 0;
    bool near = false;

    public Text message;

    public RawImage transitiong;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = true;
        }
    }

    /// <summary>
    /// Stay reasserts near every physics step while the player overlaps.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = false;
        }
    }

    void Update()
    {
        // StartCoroutine runs transition up to its first yield at once, so transitioned is already
        // true on the next frame and a held A or a repeated key starts nothing more.
        if (transitioned) { return; }
        if (!near) { return; }
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && pressed == 0)
            {
                StartCoroutine(transition());
            }
        }
        else
        {
            if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]))
            {
                StartCoroutine(transition());
            }
        }
    }

    IEnumerator transition()
    {
        transitioned = true;
        globalvars.canmove = false;
        yield return utils.FadeIn(transitiong, 2f);
        yield return new WaitForSeconds(0.1f);
        pressed = 1;

        globalvars.tutorialgunpickedup = false;
        globalvars.tutorialgunshoot = false;
        globalvars.resetvars();
        SceneManager.LoadScene(scenes.TUTORIAL_ROOM);
    }
}
