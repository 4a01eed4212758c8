/*
 * Step-by-step tutorial driven from Update by tutorial_stage. Stage 1 waits for the player's
 * Rigidbody2D to move, stage 2 for 3 seconds of running, stage 3 for tutorialgunpickedup and stage
 * 4 for tutorialgunshoot; after that the exit door is shown and stage 5 does nothing. The gamepad
 * and keyboard branches follow the same stages and differ only in wording; the keyboard text names
 * keys from globalvars.keybinds. The branch is chosen every frame, so connecting a controller
 * mid-tutorial switches the prompts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using XInputDotNetPure;

public class tutorialscript : MonoBehaviour
{
    public Text messagetxt;
    public GameObject player;
    Rigidbody2D rb;
    public GameObject guns;
    public GameObject enddoor;
    public GameObject gun_glock;
    public Text bulletcount;

    int tutorial_stage = 1;
    /// <summary>
    /// Seconds of running still required; it counts down only while isrunning is true, and the
    /// prompt shows it with two decimals, e.g. 1.25S.
    /// </summary>
    double runtimer = 3;

    /// <summary>
    /// Concatenates the key names at keybinds indexes 0, 2, 1 and 3, in that order and with no
    /// separator.
    /// </summary>
    string keybindsstr()
    {
        return Enum.GetName(typeof(KeyCode),globalvars.keybinds[0]) + Enum.GetName(typeof(KeyCode),globalvars.keybinds[2]) 
		+ Enum.GetName(typeof(KeyCode),globalvars.keybinds[1]) + Enum.GetName(typeof(KeyCode),globalvars.keybinds[3]);
    }

    void Start()
    {
        if(GamePad.GetState(PlayerIndex.One).IsConnected)
		{
			if(tutorial_stage == 1)
			{
				messagetxt.text = "use the left analog trigger to move";
			}
		}
		else
        if(tutorial_stage == 1)
        messagetxt.text = "move using " + keybindsstr();

        rb = player.GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Shows the bullet counter's parent, enables shooting, sets tempeqgun to 1 and shows the glock
    /// object; it is called once, when stage 3 advances.
    /// </summary>
    void PICKUPGUN()
    {
        bulletcount.transform.parent.gameObject.SetActive(true);
        globalvars.canshoot = true;
        globalvars.tempeqgun = 1;
        gun_glock.SetActive(true);
    }

    void Update()
    {
        Debug.Log(globalvars.tutorialgunpickedup);
        Debug.Log(globalvars.tutorialgunshoot);
        // Alpha is forced to 1 every frame so the prompt stays fully visible.
        messagetxt.color = new Color(messagetxt.color.r, messagetxt.color.g, messagetxt.color.b, 1f);


		if(GamePad.GetState(PlayerIndex.One).IsConnected)
		{
			switch (tutorial_stage)
			{
				case 1:
				if (rb.velocity != Vector2.zero)
				{
					tutorial_stage++;
					messagetxt.text = string.Format("Sprint using LB for {0:N2}S",runtimer);
				}
				break;
				
				case 2:
				if (globalvars.isrunning)
				{
					if (runtimer < 0)
					{
					// Stage 2 ends only after runtimer drops below zero, so 3 seconds needs a
					// little over 3 seconds of running, and the count pauses whenever the player
					// stops running.
					tutorial_stage++;
					guns.SetActive(true);
					messagetxt.text = "Go and pickup any gun by walking up to it and pressing A";
					}
					else
					{
						runtimer-= Time.deltaTime;
						messagetxt.text = string.Format("Sprint using LB for {0:N2}S",runtimer);
					}
				}
				break;
				
				case 3:
				if (globalvars.tutorialgunpickedup)
				{
					tutorial_stage++;
					PICKUPGUN();
				}
				break;
				
				case 4:
				if (globalvars.tutorialgunshoot)
				{
					enddoor.SetActive(true);
					tutorial_stage++;
					messagetxt.text = "Now you can go and exit the tutorial by interacting with the exit using the interact button aka A";
				}
				else
				{
					messagetxt.text = "You can shoot by using RT";
				}
				break;
			}
		}
		else
        switch (tutorial_stage)
        {
            case 1:
            if (rb.velocity != Vector2.zero)
            {
                tutorial_stage++;
                messagetxt.text = string.Format("Sprint using {0} for {1:N2}S",Enum.GetName(typeof(KeyCode),globalvars.keybinds[6]),runtimer);
            }
            break;
            
            case 2:
            if (globalvars.isrunning)
            {
				if (runtimer < 0)
				{
                tutorial_stage++;
                guns.SetActive(true);
                messagetxt.text = "Go and pickup any gun by walking up to it and pressing " + Enum.GetName(typeof(KeyCode),globalvars.keybinds[(int)keybind.INTERACT]);
				}
				else
				{
					runtimer-= Time.deltaTime;
					messagetxt.text = string.Format("Sprint using {0} for {1:N2}S",Enum.GetName(typeof(KeyCode),globalvars.keybinds[6]),runtimer);
				}
            }
            break;
            
            case 3:
            if (globalvars.tutorialgunpickedup)
            {
                tutorial_stage++;
                PICKUPGUN();
            }
            break;
            
            case 4:
            if (globalvars.tutorialgunshoot)
            {
                enddoor.SetActive(true);
                tutorial_stage++;
                messagetxt.text = "Now you can go and exit the tutorial by interacting with the exit using the interact button aka " + Enum.GetName(typeof(KeyCode),globalvars.keybinds[(int)keybind.INTERACT]);
            }
            else
            {
                messagetxt.text = "You can shoot by using " + Enum.GetName(typeof(KeyCode),globalvars.keybinds[5]);
            }
            break;
        }
    }
}
