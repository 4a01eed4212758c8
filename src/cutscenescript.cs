/*
 * Plays a video, then shows the credits once the elapsed time passes the clip length. A first key
 * press shows a skip notice. A second press, or any press while the credits show, loads the scene
 * at build index 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.Video;


public class cutscenescript : MonoBehaviour
{
    VideoPlayer vp;
    public GameObject credits;
    bool nextinputskip;
    public Text skiptxt;
    float timer;
    bool creditsshowing;


    void Start()
    {
        vp = GetComponent<VideoPlayer>();
    }

    void Update()
    {
        // FixedUpdate compares this elapsed time against vp.length to decide when the credits
        // appear.
        timer+=Time.deltaTime;
        if (Input.anyKeyDown)
        {
            if(creditsshowing)
            {
                SceneManager.LoadScene(1); 
            }
            if (nextinputskip)
            {
                SceneManager.LoadScene(1);
            }
            skiptxt.gameObject.SetActive(true);
            nextinputskip = true;
            StartCoroutine(utils.send_notification("Press any key again to skip this cutscene and the credits.", skiptxt));
        }
    }
    void FixedUpdate()
    {
        if(timer >vp.length)
        {
            creditsshowing = true;
            skiptxt.gameObject.SetActive(false);
            credits.SetActive(true);
        }
    }
}
