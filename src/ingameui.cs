/*
 * Menu with Try again, which reloads the active scene, and Back to menu, which loads build index
 * 1; both restore timeScale and reset globalvars first. On gamepad one, the D-pad moves a
 * highlighted index through buttonstointeractwith and A presses the selected button, each
 * edge-triggered through dpadstate and btnstate. With a controller connected, the mouse cursor is
 * hidden and locked; otherwise it is shown and free.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using XInputDotNetPure;


public class ingameui : MonoBehaviour
{
    public Button tryagain;
    public Button backtomenu;
    public GameObject cursor;
    public Button[] buttonstointeractwith;

    int btnstate, dpadstate;
    Color defcolor,hovercolor;
    int currentbtnsel = 0;
    public AudioSource heartbeat;

    void Start()
    {
        // Unselected labels are white at about 25% alpha and the selected one is fully opaque.
        defcolor = new Color(1,1,1, 0.2509804f);
        hovercolor = new Color(1,1,1, 1);

        if (cursor.activeSelf)
        cursor.SetActive(false);

        heartbeat.Stop();


        tryagain.onClick.AddListener(tryagainclicked);
        backtomenu.onClick.AddListener(backtomenuclicked);
    }

    void Update()
    {
        bool controller = GamePad.GetState(PlayerIndex.One).IsConnected;

        if(GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
        {
            if (dpadstate == 0 )
            {
                buttonstointeractwith[currentbtnsel].GetComponentInChildren<Text>().color = defcolor;
                // Clamped at both ends, so pressing down on the last button stays there instead of
                // wrapping.
                currentbtnsel = Mathf.Clamp(currentbtnsel+1,0,buttonstointeractwith.Length-1);
                buttonstointeractwith[currentbtnsel].GetComponentInChildren<Text>().color = hovercolor;
                dpadstate = 1;
            }
        }
		
        if(GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
        {
            if (dpadstate == 0 )
            {
                buttonstointeractwith[currentbtnsel].GetComponentInChildren<Text>().color = defcolor;
                // Moving up does not set the hover colour here; the controller branch below
                // reapplies it to the current button every frame.
                currentbtnsel = Mathf.Clamp(currentbtnsel-1,0,buttonstointeractwith.Length-1);
                dpadstate = 1;
            }
        }

		// The D-pad latch clears only when both up and down are released, so one press moves one
		// step.
		if(GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released)
		{
			if(GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released)
			{
				dpadstate = 0;
			}
		}

        if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
        {
            if (btnstate == 0)
            {
                btnstate = 1;
                buttonstointeractwith[currentbtnsel].onClick.Invoke();
            }
        }

        if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            btnstate = 0;

        if(controller)
        {
            UnityEngine.Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            buttonstointeractwith[currentbtnsel].GetComponentInChildren<Text>().color = hovercolor;
        }
        else
        {
            UnityEngine.Cursor.lockState = CursorLockMode.None;
            UnityEngine.Cursor.visible = true;
        }
    }

    void tryagainclicked()
    {
        Time.timeScale=1;
        globalvars.resetvars();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    void backtomenuclicked()
    {
        Time.timeScale=1;
        globalvars.resetvars();
        SceneManager.LoadScene(1);
    }
}
