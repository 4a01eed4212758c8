/*
 * Drives the multiplayer menu with player one's gamepad: the D-pad moves a selection within the
 * current tab's element list or switches tabs, and A activates the selected element. On tab 0 the
 * selection indexes bot_elems; on tab 2 it indexes mp_elements. Tab 1 only reacts to Left and
 * Right. Tabs are switched by recolouring their labels in tabtxtlist and invoking the parent
 * Button's onClick. Two latches, one for the D-pad and one for A, make each press act once until
 * the input is released. Start, OnEnable and OnDisable only prepare highlight state and the
 * uicontrollerbrowse flag; all navigation happens in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class mainmenu_mp_ui_controller : MonoBehaviour
{
    /// <summary>
    /// Index of the selected element in the current tab's list: bot_elems on tab 0, mp_elements on
    /// tab 2. Every tab change resets it to 0, and moves keep it inside the list with Mathf.Clamp.
    /// </summary>
    int selbtn = 0;
    /// <summary>
    /// D-pad latch. Any handled direction sets it to 1, and it returns to 0 only when
    /// controllerutils.dpadisreleased() reports a release, so holding a direction moves once.
    /// </summary>
    int dpad_btn_state = 0;
    /// <summary>
    /// A-button latch. It is set after a handled A press and cleared when A reads Released.
    /// </summary>
    int button_a_state = 0;
    /// <summary>
    /// Index into tabtxtlist of the highlighted tab. Left and Right clamp it to the range 0 to
    /// tabtxtlist.Length - 1.
    /// </summary>
    int current_tab = 0;
    /// <summary>
    /// Both colours are black and differ only in alpha, 1.0 for the highlight and 0.5 otherwise.
    /// Highlighting an element therefore only changes the opacity of its label.
    /// </summary>
    Color hovercolor, originalrcolor;

    public Text[] tabtxtlist;
    public GameObject[] bot_elems;
    public GameObject[] stat_elems;
    public GameObject[] mp_elements;
    // Start is called before the first frame update
    void Start()
    {
        hovercolor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        originalrcolor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
        // Only with a connected pad on tab 0 is the first bot element lit at startup. Mouse users
        // get no initial highlight.
        GamePadState state = GamePad.GetState(PlayerIndex.One);
        if (state.IsConnected)
        {
            if (current_tab == 0)
            {
                bot_elems[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = hovercolor;
            }
            // If the D-pad is already held when the menu starts, the latch is set so that press
            // does not move the selection on the first frame.
            if (controllerutils.dpadispressed())
            {
                dpad_btn_state = 1;
            }
        }
    }

    // Set each time the menu is shown; OnDisable sets it back to false.
    void OnEnable()
    {
        uicontrollerbrowse.disabled = true;
    }

    void OnDisable()
    {
        uicontrollerbrowse.disabled = false;
    }

    /// <summary>
    /// Countdown that blocks D-pad navigation for the first 0.5 seconds of Update. It is only set
    /// here and never reset in OnEnable, so it runs once per component instance.
    /// </summary>
    float delay = 0.5f;
    // Update is called once per frame
    void Update()
    {
        GamePadState state = GamePad.GetState(PlayerIndex.One);
        if (state.IsConnected)
        {
            // Returning here also skips the delay countdown and the A handling below, so the
            // countdown pauses while the flag is set.
            if (globalvars.mp_ui_disabled)
            {
                return;
            }

            if(delay > 0)
            {
                delay -= Time.deltaTime;
                return;
            }

            // Releasing the D-pad is checked before any direction, so a release and a new press
            // are handled in order across frames.
            if (controllerutils.dpadisreleased())
            {
                dpad_btn_state = 0;
            }

            // Each direction block sets the latch, so later blocks in the same frame fail their
            // dpad_btn_state == 0 test. If several directions are held together, only the first in
            // the order Left, Right, Up, Down acts.
            if (state.DPad.Left == ButtonState.Pressed && dpad_btn_state == 0)
            {
                switch (current_tab)
                {
                    case 0:
                        if (bot_elems[selbtn].GetComponent<Slider>() != null)
                        {
                            // Subtracting 1 on both sides makes this the same as value !=
                            // minValue. For example, with value 3 and min 0, 2 != -1 holds and the
                            // value drops to 2. At value 0, -1 != -1 fails and the slider stays at
                            // 0.
                            if (bot_elems[selbtn].GetComponent<Slider>().value - 1 != bot_elems[selbtn].GetComponent<Slider>().minValue - 1)
                            {
                                bot_elems[selbtn].GetComponent<Slider>().value -= 1;
                            }
                        }
                        else if(bot_elems[selbtn].GetComponent<Button>() != null)
                        {
                            // A button under the cursor turns Left into a tab change. At tab 0 the
                            // clamp keeps tab 0, so bot_elems[0] is the element highlighted below,
                            // once the old selection is un-highlighted.
                            tabtxtlist[current_tab].color = originalrcolor;
                            // With three tab labels, moving from tab 1 gives clamp(0, 0, 2) = 0.
                            // From tab 0 it also gives 0, so the same tab's button is clicked
                            // again.
                            current_tab = Mathf.Clamp(current_tab - 1, 0, tabtxtlist.Length - 1);
                            tabtxtlist[current_tab].color = hovercolor;
                            tabtxtlist[current_tab].GetComponentInParent<Button>().onClick.Invoke();
                            if (bot_elems[selbtn].GetComponent<Button>() != null)
                            {
                                bot_elems[selbtn].GetComponentInChildren<Text>().color = originalrcolor;
                            }
                            selbtn = 0;
                            bot_elems[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                        }
                        break;
                    case 1:
                        // Moving Left from tab 1 resets the selection but does not recolour any
                        // bot element. The bot_elems[0] label keeps whatever colour it had.
                        selbtn = 0;
                        tabtxtlist[current_tab].color = originalrcolor;
                        current_tab = Mathf.Clamp(current_tab - 1, 0, tabtxtlist.Length - 1);
                        tabtxtlist[current_tab].color = hovercolor;
                        tabtxtlist[current_tab].GetComponentInParent<Button>().onClick.Invoke();
                        break;
                    case 2:
                        // The current mp selection is un-highlighted before selbtn is reset;
                        // otherwise its label would stay lit after the tab change.
                        mp_elements[selbtn].GetComponentInChildren<Text>().color = originalrcolor;
                        selbtn = 0;
                        tabtxtlist[current_tab].color = originalrcolor;
                        current_tab = Mathf.Clamp(current_tab - 1, 0, tabtxtlist.Length - 1);
                        tabtxtlist[current_tab].color = hovercolor;
                        tabtxtlist[current_tab].GetComponentInParent<Button>().onClick.Invoke();
                        break;

                }
                // The latch is set even if current_tab matched no case, so any Left press waits
                // for a release.
                dpad_btn_state = 1;
            }

            if (state.DPad.Right == ButtonState.Pressed && dpad_btn_state == 0)
            {
                switch (current_tab)
                {
                    case 0:
                        if (bot_elems[selbtn].GetComponent<Slider>() != null)
                        {
                            // The increment happens only if it stays within maxValue. For example,
                            // with max 10, a value of 9 becomes 10, and at 10 the test 11 <= 10
                            // fails.
                            if (bot_elems[selbtn].GetComponent<Slider>().value + 1 <= bot_elems[selbtn].GetComponent<Slider>().maxValue)
                            {
                                bot_elems[selbtn].GetComponent<Slider>().value += 1;
                            }
                        }
                        else if (bot_elems[selbtn].GetComponent<Button>() != null)
                        {
                            tabtxtlist[current_tab].color = originalrcolor;
                            // Right mirrors Left. With three tabs, moving from tab 2 gives
                            // clamp(3, 0, 2) = 2 and stays on the last tab.
                            current_tab = Mathf.Clamp(current_tab + 1, 0, tabtxtlist.Length - 1);
                            tabtxtlist[current_tab].color = hovercolor;
                            tabtxtlist[current_tab].GetComponentInParent<Button>().onClick.Invoke();
                            // The click has hidden the bot panel, so its labels are found inactive.
                            // The old selection is un-highlighted before the first element is lit.
                            if (bot_elems[selbtn].GetComponent<Button>() != null)
                            {
                                bot_elems[selbtn].GetComponentInChildren<Text>(true).color = originalrcolor;
                            }
                            selbtn = 0;
                            bot_elems[selbtn].GetComponentInChildren<Text>(true).color = hovercolor;
                        }
                        break;
                    case 1:
                        // Tab 1 has no selection of its own, so moving Right from it lights
                        // mp_elements[0] once the next tab's button has been clicked.
                        selbtn = 0;
                        tabtxtlist[current_tab].color = originalrcolor;
                        current_tab = Mathf.Clamp(current_tab + 1, 0, tabtxtlist.Length - 1);
                        tabtxtlist[current_tab].color = hovercolor;
                        tabtxtlist[current_tab].GetComponentInParent<Button>().onClick.Invoke();
                        mp_elements[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                        break;
                    case 2:
                        // On tab 2, Right acts only when the selection is a Button. With a Toggle
                        // or Slider selected it just sets the latch.
                        if (mp_elements[selbtn].GetComponent<Button>() != null)
                        {
                            // Un-highlight the old mp selection before selbtn is reset.
                            mp_elements[selbtn].GetComponentInChildren<Text>().color = originalrcolor;
                            selbtn = 0;
                            tabtxtlist[current_tab].color = originalrcolor;
                            current_tab = Mathf.Clamp(current_tab + 1, 0, tabtxtlist.Length - 1);
                            tabtxtlist[current_tab].color = hovercolor;
                            tabtxtlist[current_tab].GetComponentInParent<Button>().onClick.Invoke();
                            mp_elements[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                        }
                        break;
                }
                dpad_btn_state = 1;
            }

            if (state.DPad.Up == ButtonState.Pressed && dpad_btn_state == 0)
            {
                switch (current_tab)
                {
                    case 0:
                        // Only Button labels are recoloured on tab 0. A selected Slider keeps its
                        // label colour, both when leaving it and when arriving on it.
                        if (!(bot_elems[selbtn].GetComponent<Slider>() != null))
                        {
                            if (bot_elems[selbtn].GetComponent<Button>() != null)
                            {
                                bot_elems[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = originalrcolor;
                            }
                        }
                        // At the top of the list, selbtn - 1 = -1 clamps to 0. The same element is
                        // un-highlighted and then lit again, so its colour is unchanged.
                        selbtn = Mathf.Clamp(selbtn - 1, 0, bot_elems.Length - 1);
                        if (!(bot_elems[selbtn].GetComponent<Slider>() != null))
                        {
                            if (bot_elems[selbtn].GetComponent<Button>() != null)
                            {
                                bot_elems[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = hovercolor;
                            }
                        }
                        break;
                    // Tab 2 also recolours Toggle labels. Tab 1 has no case here, so Up only sets
                    // the latch there.
                    case 2:
                        if (!(mp_elements[selbtn].GetComponent<Slider>() != null))
                        {
                            if (mp_elements[selbtn].GetComponent<Button>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = originalrcolor;
                            }
                            else if (mp_elements[selbtn].GetComponent<Toggle>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Toggle>().GetComponentInChildren<Text>().color = originalrcolor;
                            }
                        }
                        selbtn = Mathf.Clamp(selbtn - 1, 0, mp_elements.Length - 1);
                        if (!(mp_elements[selbtn].GetComponent<Slider>() != null))
                        {
                            if (mp_elements[selbtn].GetComponent<Button>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = hovercolor;
                            }
                            else if (mp_elements[selbtn].GetComponent<Toggle>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Toggle>().GetComponentInChildren<Text>().color = hovercolor;
                            }
                        }
                        break;

                }
                dpad_btn_state = 1;
            }

            if (state.DPad.Down == ButtonState.Pressed && dpad_btn_state == 0)
            {
                switch (current_tab)
                {
                    case 0:
                        if (!(bot_elems[selbtn].GetComponent<Slider>() != null))
                        {
                            if (bot_elems[selbtn].GetComponent<Button>() != null)
                            {
                                bot_elems[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = originalrcolor;
                            }
                        }
                        // At the last element, selbtn + 1 clamps back to bot_elems.Length - 1 and
                        // the selection stays put.
                        selbtn = Mathf.Clamp(selbtn + 1, 0, bot_elems.Length - 1);
                        if (!(bot_elems[selbtn].GetComponent<Slider>() != null))
                        {
                            if (bot_elems[selbtn].GetComponent<Button>() != null)
                            {
                                bot_elems[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = hovercolor;
                            }
                        }
                        break;
                    case 2:
                        Debug.Log(selbtn);
                        if (!(mp_elements[selbtn].GetComponent<Slider>() != null))
                        {
                            if (mp_elements[selbtn].GetComponent<Button>() != null)
                            {

                                mp_elements[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = originalrcolor;
                            }
                            else if (mp_elements[selbtn].GetComponent<Toggle>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Toggle>().GetComponentInChildren<Text>().color = originalrcolor;
                            }

                        }
                        selbtn = Mathf.Clamp(selbtn + 1, 0, mp_elements.Length - 1);
                        if (!(mp_elements[selbtn].GetComponent<Slider>() != null))
                        {
                            if (mp_elements[selbtn].GetComponent<Button>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Button>().GetComponentInChildren<Text>().color = hovercolor;
                            }
                            else if (mp_elements[selbtn].GetComponent<Toggle>() != null)
                            {
                                mp_elements[selbtn].GetComponent<Toggle>().GetComponentInChildren<Text>().color = hovercolor;
                            }
                        }
                        break;

                }
                dpad_btn_state = 1;
            }
        }

        // This block sits outside the connection check. When a pad is connected, the
        // mp_ui_disabled and delay returns above also skip it.
        if(state.Buttons.A == ButtonState.Pressed && button_a_state == 0)
        {
            switch (current_tab)
            {
                case 0:
                    if (bot_elems[selbtn].GetComponent<Button>() != null)
                    {
                        // An inactive selected element ends Update before button_a_state is set,
                        // so this check repeats every frame while A is held.
                        if (!bot_elems[selbtn].activeSelf)
                        {
                            return;
                        }
                        bot_elems[selbtn].GetComponent<Button>().onClick.Invoke();
                    }
                    break;
                case 2:
                    if (mp_elements[selbtn].GetComponent<Button>() != null)
                    {
                        if (!mp_elements[selbtn].activeSelf)
                        {
                            return;
                        }
                        mp_elements[selbtn].GetComponent<Button>().onClick.Invoke();
                    }
                    // This is a separate if, not an else. An element with both a Button and a
                    // Toggle is clicked and also has its isOn flipped.
                    if (mp_elements[selbtn].GetComponent<Toggle>() != null)
                    {
                        mp_elements[selbtn].GetComponent<Toggle>().isOn = !mp_elements[selbtn].GetComponent<Toggle>().isOn;
                    }
                    break;
            }
            button_a_state = 1;
        }

        // Any frame with A released clears the latch, whether or not the earlier press did
        // anything.
        if (state.Buttons.A == ButtonState.Released)
        {
            button_a_state = 0;
        }
    }
}
