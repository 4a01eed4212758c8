/*
 * Lets player one's gamepad walk a list of buttons: D-pad up and down moves a highlight, and A
 * invokes the highlighted button's onClick. It also hides the mouse cursor while a pad is
 * connected outside of play. Two static flags link it to other scripts: disabled pauses browsing
 * while another panel has the pad, and globalvars.waituntilnobuttonspressed makes Update wait
 * until the pad is idle. Each input is latched so a held press acts once.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class uicontrollerbrowse : MonoBehaviour
{
    int selectedbtn;
    /// <summary>
    /// Static. settings_controller reads and clears it, skipping its own Update until A is
    /// released.
    /// </summary>
    public static bool waittillareleased;

    /// <summary>
    /// When set and a pad is connected at Start, the first button is highlighted at once.
    /// </summary>
    public bool highlight_def;

    public Button[] mainmenubtns;

    Color originalColor;
    Color hoverColor;

    int buttonpressedstate;
    int button_A_pressedstate;

    /// <summary>
    /// When false, the cursor is shown or hidden each frame according to the pad, and A is ignored
    /// for the first 0.3 s.
    /// </summary>
    public bool ingame;

    /// <summary>
    /// Static, so one flag covers every instance. settings_controller sets it, and settingsmanager
    /// clears it on Back.
    /// </summary>
    public static bool disabled;

    /// <summary>
    /// Number of menu entries kept when piracyutils.isrunningoncd returns false.
    /// </summary>
    public int arraymaxlenghtifnotverif;

    // Start is called before the first frame update
    void Start()
    {
        // When the check returns false, mainmenubtns keeps only its first arraymaxlenghtifnotverif
        // entries, so navigation cannot reach later buttons.
        if (!piracyutils.isrunningoncd())
        {
            Button[] smaller = new Button[arraymaxlenghtifnotverif];
            for (int i = 0; i < arraymaxlenghtifnotverif; i++)
            {
                if (i >= mainmenubtns.Length)
                {
                    break;
                }
                smaller[i] = mainmenubtns[i];
            }
            mainmenubtns = smaller;
        }

        // The colors are taken from the first button's text. Every button is reset to this color
        // when it loses the highlight, whatever its own starting color.
        originalColor = mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color;
        hoverColor = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);

        GamePadState state = GamePad.GetState(PlayerIndex.One);

        if (state.IsConnected)
        {
            Cursor.visible = false;

            if (highlight_def)
            {
                mainmenubtns[selectedbtn].GetComponentInChildren<Text>().color = hoverColor;
            }
        }


    }

    private void LateUpdate()
    {
        if (!ingame)
        {
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                Cursor.visible = false;
            }
            else
            {
                Cursor.visible = true;
            }
        }
    }

    /// <summary>
    /// Starts at 0.3 s and counts down to zero. While it is above zero in a menu, only D-pad moves
    /// are handled, so an A still held from the previous screen does nothing.
    /// </summary>
    float delay = 0.3f;
    void Update()
    {
        GamePadState state = GamePad.GetState(PlayerIndex.One);

        if (!state.IsConnected)
        {
            return;
        }

        // Another script sets this flag, and browsing resumes only on a frame where
        // controllerutils reports no pad input.
        if (globalvars.waituntilnobuttonspressed == true)
        {
            if (controllerutils.controlleranykeypressed() == false)
            {
                globalvars.waituntilnobuttonspressed = false;
            } else
            {
                return;
            }
        }


        if (delay > 0f)
        {
            delay -= Time.deltaTime;
        }

        if (!ingame)
        {
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                Cursor.visible = false;
            }
            else
            {
                Cursor.visible = true;
            }
        }

        // disabled stops menu input, but the cursor handling above still runs.
        if (disabled)
        {
            return;
        }

        if (ingame == false && delay > 0f)
        {
            
            
            if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed && buttonpressedstate == 0)
            {
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = originalColor;
                selectedbtn = Mathf.Clamp((selectedbtn - 1), 0, mainmenubtns.Length - 1);
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = hoverColor;

                buttonpressedstate = 1;
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed && buttonpressedstate == 0)
            {
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = originalColor;
                selectedbtn = Mathf.Clamp((selectedbtn + 1), 0, mainmenubtns.Length - 1);
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = hoverColor;

                buttonpressedstate = 1;
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released)
                {
                    buttonpressedstate = 0;
                    return;
                }
            }

        } else
        {
            if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed && buttonpressedstate == 0)
            {
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = originalColor;
                selectedbtn = Mathf.Clamp((selectedbtn - 1), 0, mainmenubtns.Length - 1);
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = hoverColor;

                buttonpressedstate = 1;

                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = hoverColor;

                buttonpressedstate = 1;
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed && buttonpressedstate == 0)
            {
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = originalColor;
                selectedbtn = Mathf.Clamp((selectedbtn + 1), 0, mainmenubtns.Length - 1);
                mainmenubtns[(selectedbtn)].GetComponentInChildren<Text>().color = hoverColor;

                buttonpressedstate = 1;
            }

            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released)
                {
                    buttonpressedstate = 0;
                }
            }

            // A invokes onClick once per press. The return skips the release check on that frame.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && button_A_pressedstate == 0)
            {
                button_A_pressedstate = 1;
                mainmenubtns[selectedbtn].onClick.Invoke();
                return;
            }

            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            {
                button_A_pressedstate = 0;
            }
        }
    }

    /// <summary>
    /// Keeps the cursor hidden when a menu object is disabled while a pad is connected.
    /// </summary>
    private void OnDisable()
    {
        if (ingame == false)
        {
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                Cursor.visible = false;
            }
        }
    }
}
