/*
 * Menu for choosing one of four extra levels. The arrow buttons move a static index clamped to
 * 0..3, which is shown as a name, difficulty, best time and screenshot. Play fades in a transition
 * and then loads build index 12 plus the index. Because dlcuicontroller also changes the index,
 * the labels are refreshed every LateUpdate and the screenshot every 0.1 s. Play is ignored until
 * no controller button is held.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class dlcui : MonoBehaviour
{
    public Button left;
    public Button right;
    public Button play;
    public RawImage levelssimg;
    public RawImage transition;
    /// <summary>
    /// Static so another component can change it; Start does not reset it, so it keeps its value
    /// between visits.
    /// </summary>
    public static int dlclvlselected;
    public Texture2D[] screenshots;
    public Text difficulty, name, besttime;
    float timer;

    void updateinfo()
    {
        switch(dlclvlselected)
        {
            default:
            // Any index outside 0..3 leaves the labels as they are.
            return;

            case 0:
            name.text = "CHaos";
            difficulty.text = "DIfficulty - MEDIUM";
            try
            {
            // The best time comes from PlayerPrefs key time_ plus the build index Play loads, e.g.
            // index 2 reads time_14. A missing key reads as 0. Any exception is swallowed and the
            // label keeps its old text.
            besttime.text = "BEST TIME: " + utils.converttimetosecandmins(PlayerPrefs.GetInt(string.Format("time_{0}",12 + dlclvlselected)));
            }
            catch(Exception){}
            break;

            case 1:
            name.text = "GeNoCiDe";
            difficulty.text = "DIfficulty - LUDACRIOUS";
            try
            {
            besttime.text = "BEST TIME: " + utils.converttimetosecandmins(PlayerPrefs.GetInt(string.Format("time_{0}",12 + dlclvlselected)));
            }
            catch(Exception){}
            break;

            case 2:
            name.text = "EmpTiNeSs";
            difficulty.text = "DIfficulty - EASY";
            try
            {
            besttime.text = "BEST TIME: " + utils.converttimetosecandmins(PlayerPrefs.GetInt(string.Format("time_{0}",12 + dlclvlselected)));
            }
            catch(Exception){}
            break;

            case 3:
            name.text = "aFFteRmAth";
            difficulty.text = "DIfficulty - HARD";
            try
            {
            besttime.text = "BEST TIME: " + utils.converttimetosecandmins(PlayerPrefs.GetInt(string.Format("time_{0}",12 + dlclvlselected)));
            }
            catch(Exception){}
            break;
        }
    }

    void Start()
    {
        // Set on entry so a button still held from the previous screen cannot trigger Play;
        // FixedUpdate clears it once nothing is pressed.
        globalvars.waituntilnobuttonspressed=true;
        left.onClick.AddListener(() => { StartCoroutine(clickevents(1)); });
        right.onClick.AddListener(() => { StartCoroutine(clickevents(2)); });
        play.onClick.AddListener(() => { StartCoroutine(clickevents(3)); });
    }

    void Update()
    {
        timer-=Time.deltaTime;
    }

    void FixedUpdate()
    {
        if(globalvars.waituntilnobuttonspressed)
		if(!controllerutils.controlleranykeypressed())
        {
            globalvars.waituntilnobuttonspressed = false;
        }

        if(timer<0)
        {
            timer=0.1f;
            // Clamping keeps the lookup inside the array even if fewer than four screenshots are
            // assigned.
            levelssimg.texture=screenshots[Mathf.Clamp(dlclvlselected,0,screenshots.Length-1)];
        }
    }
    void LateUpdate()
    {
        updateinfo();
    }

    IEnumerator clickevents(int type)
    {
        switch(type)
        {
            case 1: // <-
            // The selection is limited to 0..3, the four extra levels.
            dlclvlselected=Mathf.Clamp(dlclvlselected-1,0,3);
            updateinfo();
            break;
            
            case 2: // ->
            dlclvlselected=Mathf.Clamp(dlclvlselected+1,0,3);
            updateinfo();
            break;

            case 3: // PLAY
            if(!globalvars.waituntilnobuttonspressed)
            {
                yield return utils.FadeIn(transition,0.5f);  
                SceneManager.LoadScene(12 + dlclvlselected);
            }
            break;
        }
    }
}
