/*
 * Drives a settings panel with player one's XInput gamepad. FixedUpdate swaps two sets of objects
 * when the pad connects or disconnects, and sets uicontrollerbrowse.disabled so that menu browser
 * stops reading the pad while this panel is up. Update moves a highlight through uielems with
 * D-pad up and down, steps the selected Slider by one with left and right, and presses the
 * selected Button or flips the selected Toggle with A. Each input is latched so a held press acts
 * once, and the static uicontrollerbrowse.waittillareleased flag makes Update ignore the pad until
 * A is let go.
 */
using UnityEngine;
using UnityEngine.UI;

using XInputDotNetPure;     // Required in C#

public class settings_controller : MonoBehaviour
{
    /// <summary>
    /// Navigable controls in top-to-bottom order, indexed by selbtn. An entry may hold a Button,
    /// Toggle or Slider, but only Buttons and Toggles get their text recolored.
    /// </summary>
    public GameObject[] uielems;
    public Scrollbar scrollbar;
    /// <summary>
    /// True while the pad-connected layout is shown, so FixedUpdate swaps the objects once per
    /// connect or disconnect rather than on every physics step.
    /// </summary>
    bool itemsdis;
    public GameObject[] stufftodis;
    public GameObject[] stufftoenable;
    /// <summary>
    /// Seconds left before a held left or right D-pad steps the slider again. It is reset to 0 when
    /// the D-pad is released.
    /// </summary>
    float delay;

    /// <summary>
    /// When set, up and down also move the scrollbar: 1 for indexes 0 to 5 and 0.9 for any later
    /// index.
    /// </summary>
    public bool hardcorded;

    /// <summary>
    /// Index of the highlighted entry in uielems, kept within 0 to Length-1 by clamping.
    /// </summary>
    int selbtn;

    /// <summary>
    /// Edge latches: 0 means the input may act, and 1 means it has already acted and is waiting for
    /// release.
    /// </summary>
    int btnstate_a;
    int btnstate_dpad;

    Color hovercolor;
    Color originalcolor;

    // Start is called before the first frame update
    void Start()
    {
        selbtn = 0;
        // Both colors share the same hue and differ only in alpha (1 versus 0.5), so the highlight
        // shows as full opacity.
        hovercolor = new Color(1f, 0.7529412f, 0f, 1f);
        originalcolor = new Color(1f, 0.7529412f, 0f, 0.5f);
    }

    void FixedUpdate()
    {
        GamePadState state = GamePad.GetState(PlayerIndex.One);

        if (state.IsConnected)
        {
            // Stops the main-menu browser from reacting to the same D-pad and A presses while this
            // panel has the pad.
            if (uicontrollerbrowse.disabled == false)
            {
                uicontrollerbrowse.disabled = true;
            }
            if (itemsdis == false)
            {
                foreach (GameObject o in stufftodis)
                {
                    o.SetActive(false);
                }
                foreach (GameObject j in stufftoenable)
                {
                    j.SetActive(true);
                }

                itemsdis = true;
            }
        } else
        {
            // With the pad gone, the mouse layout is restored once, guarded by itemsdis.
            if (itemsdis == true)
            {
                foreach (GameObject o in stufftodis)
                {
                    o.SetActive(true);
                }
                foreach (GameObject j in stufftoenable)
                {
                    j.SetActive(false);
                }

                itemsdis = false;
            }
        }
    }

    void Update()
    {
        // While the shared flag is set, the whole Update is skipped until A reads Released, so an
        // A press still held from another screen cannot click an entry here.
        if (uicontrollerbrowse.waittillareleased)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            {
                uicontrollerbrowse.waittillareleased = false;
            }
            else
            {
                return;
            }
        }

        GamePadState state = GamePad.GetState(PlayerIndex.One);

        if (state.IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
            {
                // One press moves one step. btnstate_dpad returns to 0 only when
                // controllerutils.dpadisreleased reports true.
                if (btnstate_dpad == 0)
                {
                    // Unhighlights the old entry: a Button goes back to originalcolor and a Toggle
                    // to its own gold at alpha 137/255. A Slider entry gets no color change.
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = originalcolor;
                    }
                    else if (uielems[selbtn].GetComponent<Toggle>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = new Color(202f / 255f, 182f / 255f, 51f / 255f, 137f / 255f);
                    }
                    // Clamped, not wrapped: Up at index 0 stays on 0, and with 8 entries Down at
                    // index 7 stays on 7.
                    selbtn = Mathf.Clamp((selbtn - 1), 0, uielems.Length - 1);

                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                    }
                    else if (uielems[selbtn].GetComponent<Toggle>() != null)
                    {
                        // The Toggle highlight uses the same gold at full alpha.
                        uielems[selbtn].GetComponentInChildren<Text>().color = new Color(202f / 255f, 182f / 255f, 51f / 255f, 1f);
                    }

                    if (hardcorded == true)
                    {
                        // For example, moving from index 5 to 6 sets the scrollbar to 0.9, and
                        // moving back to 5 sets it to 1.
                        if (selbtn <= 5)
                        {
                            scrollbar.value = 1f;
                        } else
                        {
                            scrollbar.value = 0.9f;
                        }
                    }

                    btnstate_dpad = 1;
                }
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
            {
                if (btnstate_dpad == 0)
                {
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = originalcolor;
                    }
                    else if (uielems[selbtn].GetComponent<Toggle>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = new Color(202f / 255f, 182f / 255f, 51f / 255f, 137f / 255f);
                    }
                    selbtn = Mathf.Clamp((selbtn + 1), 0, uielems.Length - 1);

                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                    }
                    else if (uielems[selbtn].GetComponent<Toggle>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = new Color(202f / 255f, 182f / 255f, 51f / 255f, 1f);
                    }

                    if (hardcorded == true)
                    {
                        if (selbtn <= 5)
                        {
                            scrollbar.value = 1f;
                        }
                        else
                        {
                            scrollbar.value = 0.9f;
                        }
                    }

                    btnstate_dpad = 1;
                }
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
            {
                // The first frame Left is seen, delay is 0, so the slider steps at once. After
                // that delay counts down by deltaTime and the slider steps again every 0.1 s,
                // about ten steps per second while held.
                if (delay <= 0f)
                {
                    if (uielems[selbtn].GetComponent<Slider>() != null)
                    {
                        // Steps are whole units. A step that would pass minValue is skipped rather
                        // than clamped, so a slider at 0.5 with min 0 stays at 0.5.
                        if (uielems[selbtn].GetComponent<Slider>().value -1 >= uielems[selbtn].GetComponent<Slider>().minValue)
                        {
                            uielems[selbtn].GetComponent<Slider>().value -= 1;
                        }
                    }
                    // The repeat timer restarts even when the selected entry is not a Slider.
                    delay = 0.1f;
                } else
                {
                    delay -= Time.deltaTime;
                }
                
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
            {
                if (delay <= 0f)
                {
                    if (uielems[selbtn].GetComponent<Slider>() != null)
                    {
                        // Same rule at the top: a step that would pass maxValue is skipped.
                        if (uielems[selbtn].GetComponent<Slider>().value + 1 <= uielems[selbtn].GetComponent<Slider>().maxValue)
                        {
                            uielems[selbtn].GetComponent<Slider>().value += 1;
                        }
                    }
                    delay = 0.1f;
                }
                else
                {
                    delay -= Time.deltaTime;
                }
            }

            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
            {
                // A acts once per press. btnstate_a clears when A reads Released at the end of
                // Update.
                if (btnstate_a == 0)
                {
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        // Invoking onClick runs the Button's listeners directly, whether or not
                        // the Button is interactable.
                        uielems[selbtn].GetComponent<Button>().onClick.Invoke();
                    }
                    else if (uielems[selbtn].GetComponent<Toggle>() != null)
                    {
                        // Setting isOn fires onValueChanged itself.
                        if (uielems[selbtn].GetComponent<Toggle>().isOn == false)
                        {
                            uielems[selbtn].GetComponent<Toggle>().isOn = true;
                        } else
                        {
                            uielems[selbtn].GetComponent<Toggle>().isOn = false;
                        }
                    }
                    btnstate_a = 1;
                }
            }

            // The up/down latch clears only when dpadisreleased reports true; so does the left/right
            // delay, so the next tap acts at once.
            if (controllerutils.dpadisreleased())
            {
                btnstate_dpad = 0;
                delay = 0f;
            }

            // This check comes after the A handler, so a press acts on the first frame it is seen
            // and the latch opens on the first released frame.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            {
                btnstate_a = 0;
            }
        }
    }
}
