/*
 * Lets player one's gamepad move through a list of UI elements on the achievements screen. Update
 * polls the pad each frame. D-pad up and down move the index selbtn through uielems, dimming the
 * old entry's text and highlighting the new one when they carry a Button, and A invokes the
 * selected Button's onClick. The btnstate fields act as latches, so a held button acts only once
 * until it is released. Start sets uicontrollerbrowse.disabled while a pad is connected and puts
 * the scrollbar at 1.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class achivement_controller : MonoBehaviour
{
    /// <summary>
    /// originalcolor and hovercolor share the same RGB and differ only in alpha: 0.5 for unselected
    /// text and 1 for the selected entry.
    /// </summary>
    Color originalcolor;
    Color hovercolor;
    public GameObject[] uielems;
    public Scrollbar slider;
    /// <summary>
    /// Index of the current selection in uielems. It starts at 0 and stays within
    /// 0..uielems.Length-1, because every move is bounds-checked before it happens.
    /// </summary>
    int selbtn;
    /// <summary>
    /// Latch that is 1 once a D-pad move has been taken. It only returns to 0 when
    /// controllerutils.dpadisreleased reports the D-pad free, so holding a direction moves just one
    /// step.
    /// </summary>
    int btnstate_dpad;
    int btnstate_a;

    // Start is called before the first frame update
    void Start()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            uicontrollerbrowse.disabled = true;
        }
        slider.value = 1f;
        hovercolor = new Color(0.4509804f, 0.101960786f, 0.14901961f, 1f);
        originalcolor = new Color(0.4509804f, 0.101960786f, 0.14901961f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed && btnstate_dpad == 0)
            {
                // At index 0, up changes nothing, but the latch below is still set.
                if ((selbtn - 1) != -1)
                {
                    // Only elements that have a Button get their child Text recoloured; other
                    // elements are passed over with no highlight.
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = originalcolor;
                    }
                    selbtn--;
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                    }

                    // The scrollbar follows the selection only for the first two indices. Index 0
                    // sets it to 1, index 1 sets it to 0, and any higher index leaves it as it
                    // was.
                    switch (selbtn)
                    {
                        case 0:
                            slider.value = 1f;
                        break;
                        case 1:
                            slider.value = 0f;
                        break;
                    }
                }
                
                btnstate_dpad = 1;
            }
            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed && btnstate_dpad == 0)
            {
                // For example, with 4 elements, down from index 3 is refused because 4 is not < 4.
                if ((selbtn + 1) < uielems.Length)
                {
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = originalcolor;
                    }
                    selbtn++;
                    if (uielems[selbtn].GetComponent<Button>() != null)
                    {
                        uielems[selbtn].GetComponentInChildren<Text>().color = hovercolor;
                    }

                    switch (selbtn)
                    {
                        case 0:
                            slider.value = 1f;
                        break;
                        case 1:
                            slider.value = 0f;
                        break;
                    }

                }
                
                btnstate_dpad = 1;
            }

            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && btnstate_a == 0)
            {
                // Pressing A on an element without a Button does nothing, but A still latches.
                if (uielems[selbtn].GetComponent<Button>() != null)
                {
                    uielems[selbtn].GetComponent<Button>().onClick.Invoke();
                }
                
                btnstate_a = 1;
            }
            if(controllerutils.dpadisreleased())
            {
                btnstate_dpad = 0;
            }

            // A's latch clears when A alone is released, independent of the D-pad latch.
            if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            {
                btnstate_a = 0;
            }
        }
    }
}
