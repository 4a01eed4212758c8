/*
 * Counts a match timer down one whole second at a time and shows it as minutes:seconds. When it
 * runs out, the match ends, the end UI appears, and mp_exp is set from ffascore, or to 0 when
 * botdiff is 0. Nothing updates after the match has ended or while the player is dead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class countdown : MonoBehaviour
{
    public Text countdown_txt;
    public int seconds_to_count_down;
    public GameObject endui;
    float timer = 1;

    void Update()
    {
        if (globalvars.botmatchend) return;
        if (globalvars.dead) return;

		if ((seconds_to_count_down - Time.deltaTime) <= 0)
		{
            setcountdowntext(0,0);
            globalvars.botmatchend = true;
            endui.SetActive(true);
            globalvars.ffagameend = true;
            globalvars.mp_exp = globalvars.botdiff != 0 ? globalvars.ffascore : 0;
        }
        else
        {
			if (timer <= 0)
			{
                seconds_to_count_down--;
                timer = 1;
                var minutestoconvert = (float)seconds_to_count_down / 60;
                // Example: 125 seconds gives 2.083 minutes, floored to 2, and 125 - 120 = 5, shown
                // as 2:05.
                var seconds = seconds_to_count_down - (Mathf.FloorToInt(minutestoconvert) * 60);
                setcountdowntext((int)minutestoconvert, seconds);
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
    }
	
	void setcountdowntext(int minutes,int seconds)
	{
        countdown_txt.text = string.Format("{0}:{1:00}", minutes, seconds);
    }
}
