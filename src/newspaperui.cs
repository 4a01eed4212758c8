/*
 * Runs a full-screen overlay in one of two modes. In tutorial mode (istutorial) it holds the
 * player with movement and pausing off until Space or a controller key is pressed. It then resumes
 * time, adds a Glock to the inventory and hides itself. In the other mode it acts as a picked-up
 * newspaper: the first new key press hides its texts, fades its images, shows the cursor, sends a
 * notification and runs name-specific events. It then closes itself after about three seconds, or,
 * for newspaper4, after a dialogue. globalvars carries the shared movement, pause, shoot and
 * session flags between this and other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Discord;
using XInputDotNetPure;

public class newspaperui : MonoBehaviour
{
    /// <summary>
    /// Time in seconds that radovanpavlicek has been shown. It is never reset, so the object is
    /// only kept visible for one 0.1-second flash.
    /// </summary>
    float flashtimer;
    public GameObject radovanpavlicek;
    public Text text;

    bool interacted = false;
    /// <summary>
    /// Seconds since the first key press, used for the automatic close at three seconds.
    /// </summary>
    float closetimer;

    public GameObject suicideeventtrigger;
    public GameObject cursor;
    public Text tutorialtext;
    public bool istutorial;
    public GameObject[] faces;
    public Text dialoguetxt;
    public GameObject dialogueui;
    /// <summary>
    /// Set for newspaper4, whose dialogue coroutine closes the object instead of the timer. It also
    /// suppresses the "+1 newspaper" notification.
    /// </summary>
    bool manualclose = false;
    /// <summary>
    /// Set to 1 when a key is already held at Start, so that held key cannot count as the first
    /// press. It returns to 0 once no key is down.
    /// </summary>
    int buttonstate = 0;
    // Start is called before the first frame update
    void Start()
    {
        if (Input.anyKey)
        {
            buttonstate = 1;
        }

        if (istutorial)
        {
            // The tutorial image is made fully opaque and its text shown only the first time in a
            // session. Movement and pausing are blocked either way.
            RawImage r = GetComponentInChildren<RawImage>();
            if (!globalvars.wasendlesstutorialshowedthisession)
            {
                r.color = new Color(r.color.r, r.color.g, r.color.b, 1.0f);
                tutorialtext.gameObject.SetActive(true);
            }
            globalvars.canmove = false;
            globalvars.cantpause = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While radovanpavlicek is active, flashtimer accumulates frame time. Once it reaches 0.1
        // seconds, the object is turned off.
        if (radovanpavlicek != null)
        {
            if (radovanpavlicek.activeSelf)
            {
                if (flashtimer < 0.1f)
                {
                    flashtimer += Time.deltaTime;
                }
                else
                {
                    radovanpavlicek.SetActive(false);
                }
            }
        }

        if (istutorial)
        {
            // Dismissing the tutorial needs either Space or a controller key. A press that
            // includes Back also sets globalvars.waittillkeyuppause.
            if (Input.GetKeyDown(KeyCode.Space) || controllerutils.controlleranykeypressed())
            {
                GamePadState state = GamePad.GetState(PlayerIndex.One);
                if(state.Buttons.Back == ButtonState.Pressed)
                {
                    globalvars.waittillkeyuppause = true;
                }
                Time.timeScale = 1;
                globalvars.inventory.Add(globalvars.items.Glock);
                this.gameObject.SetActive(false);
                globalvars.canmove = true;
                globalvars.cantpause = false;
                globalvars.wasendlesstutorialshowedthisession = true;
                globalvars.tutorial_endless_mode_showed = true;
            }
            else if(globalvars.wasendlesstutorialshowedthisession)
            {
                Time.timeScale = 1;
                globalvars.inventory.Add(globalvars.items.Glock);
                this.gameObject.SetActive(false);
                globalvars.canmove = true;
                globalvars.cantpause = false;
                globalvars.tutorial_endless_mode_showed = true;

            }
        }
        else
        {
            if(buttonstate == 1)
            {
                if (Input.anyKey == false)
                {
                    buttonstate = 0;
                }
            }

            // The first new key press after the held-key latch clears starts the read. interacted
            // stops any later press from repeating it.
            if (Input.anyKeyDown && interacted == false && buttonstate == 0)
            {
                if (controllerutils.controlleranykeypressed())
                {
                    globalvars.waituntilnobuttonspressed = true;
                }
                cursor.SetActive(true);
                interacted = true;
                globalvars.cantpause = false;
                foreach (var i in this.gameObject.GetComponentsInChildren<Text>(true))
                {
                    i.gameObject.SetActive(false);
                }
                foreach (var i in this.gameObject.GetComponentsInChildren<RawImage>())
                {
                    // Every RawImage in the children is given alpha 0, which hides it while
                    // keeping the object active.
                    i.color = new Color(i.color.r, i.color.b, i.color.g, 0);
                }
                if (this.gameObject.name == "newspaper4")
                {
                    manualclose = true;
                    StartCoroutine(showdialogue());
                }
                else if (this.gameObject.name == "newspaper5")
                {
                    suicideeventtrigger.SetActive(true);
                    // The integer Random.Range excludes its upper bound and returns 1 or 2, so
                    // this branch runs about half the time. It only calls _1979(2) and flashes
                    // radovanpavlicek when _1979(1) returns false.
                    if (Random.Range(1, 3) == 2)
                    {
                        Debug.Log("scary");
                        if (!settingsachivmentloader._1979(1))
                        {
                            settingsachivmentloader._1979(2);
                            radovanpavlicek.SetActive(true);
                        }
                    }
                }
                // The count is only read here. When it is 5 or more and readallaboutit(1) returns
                // false, the achievement notification replaces the "+1 newspaper" one.
                if (globalvars.newspaperspickedup >= 5 && !settingsachivmentloader.readallaboutit(1))
                {
                    settingsachivmentloader.readallaboutit(2);
                    StartCoroutine(utils.send_notification("achivement unlocked\n[readallaboutit]", text));
                }
                else if(!manualclose)
                {
                    StartCoroutine(utils.send_notification("+1 newspaper", text));

                }
            }

            if (!manualclose)
            {
                // The timer counts only after the first press. Once it passes 3 seconds, it
                // resets, starts fading text and deactivates the object.
                if (interacted == true && closetimer < 3)
                {
                    closetimer += Time.deltaTime;
                }
                else if (interacted == true && closetimer > 3)
                {
                    closetimer = 0;
                    StartCoroutine(utils.FadeOutText(text, 0));
                    this.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Locks movement, pausing and shooting, then plays two lines at a delay of 0.05 * 4 = 0.2
    /// through dialoguesystem.dialogue. The newspaper is hidden only after that coroutine finishes.
    /// </summary>
    IEnumerator showdialogue()
    {
        string[] dialogue = { "....", "i was a fool to go and investigate this." };
        globalvars.canmove = false;
        globalvars.cantpause = true;
        globalvars.canshoot = false;
        yield return dialoguesystem.dialogue(dialogue, 0.05f*4, dialoguetxt, faces, dialogueui);
        this.gameObject.SetActive(false);
    }
}
