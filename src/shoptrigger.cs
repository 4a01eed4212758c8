/*
 * Opens the shop UI when the player is inside this trigger and presses interact. Entering shows a
 * prompt for the pad or the keyboard and sets near; leaving clears it. Opening locks movement and
 * pausing, hides the cursor object, unlocks the system cursor and activates shopui.
 */
using UnityEngine;

public class shoptrigger : MonoBehaviour
{
    bool near;
    public UnityEngine.UI.Text message;
    public GameObject shopui;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
            {
                StartCoroutine(utils.send_notification("Press A to open the shop.", message));
            }
            else
            {
                StartCoroutine(utils.send_notification("Press " + System.Enum.GetName(typeof(KeyCode), globalvars.keybinds[(int)keybind.INTERACT]) + " to open the shop.", message));
            }
            near = true;
        }
    }
    public GameObject cursor;
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }
    /// <summary>
    /// Latch for the pad's A button, set when the shop opens and cleared whenever A reads released,
    /// even away from the trigger, so one press opens it once.
    /// </summary>
    int buttonstate;
    // Update is called once per frame
    void Update()
    {
        if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
        {
            if (near)
            {

                // The activeSelf check keeps an open shop from being set up again while the player
                // stays here.
                if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Pressed && buttonstate == 0 && !shopui.activeSelf)
                {
                    globalvars.canmove = false;
                    globalvars.cantpause = true;
                    this.cursor.SetActive(false);
                    Cursor.lockState = CursorLockMode.None;
                    // On the pad the system cursor stays hidden; the keyboard path below shows it.
                    Cursor.visible = false;
                    shopui.SetActive(true);
                    buttonstate = 1;
                }
            }

            if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Released)
            {
                buttonstate = 0;
            }
        }
        else
        {
            // GetKeyDown fires only on the frame the key goes down, so no latch is needed here.
            if (near && Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]))
            {
                globalvars.canmove = false;
                globalvars.cantpause = true;
                this.cursor.SetActive(false);
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                shopui.SetActive(true);

            }
        }
    }
}
