/*
 * Prepares the endless scene: global state is reset in Awake, then tutorial locks movement and
 * pausing, runs utils.FadeOut on loadin for 2 s and opens the newspaper panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class onendlessload : MonoBehaviour
{
    public RawImage loadin;
    public GameObject newspapertutorialgui;
    public AudioSource paper;
    void Awake()
    {
        globalvars.resetvars();
    }

    void Start()
    {
        StartCoroutine(tutorial());
    }

    IEnumerator tutorial()
    {
        globalvars.canmove = false;
        globalvars.cantpause = true;

        yield return StartCoroutine(utils.FadeOut(loadin, 2f));
        newspapertutorialgui.SetActive(true);
        // The paper sound plays only if the tutorial was not shown this session; the panel opens
        // either way, and control stays locked.
        if (!globalvars.wasendlesstutorialshowedthisession)
        {
            paper.PlayOneShot(paper.clip);
        }
    }
}
