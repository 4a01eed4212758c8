/*
 * Scripted ending that starts the first time a 2D collider enters this object's trigger. It locks
 * pausing and movement and walks the player to two nodes, with a message sequence between them. It
 * then rotates a gun while shaking the camera, cuts to black with a shot sound and music, and
 * waits for any key to fade out and load build index 1. The coroutines run in sequence through
 * nested yields, and canreturn gates the final input until the sequence ends. isfadingout blocks
 * starting gotomenu again while its fade runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


public class trueendingcutscene : MonoBehaviour
{
    private bool isfadingout;
    public camerashake shake;
    public Text messagetxt;
    bool triggered = false;
    public GameObject[] nodearr;
    public GameObject player;
    public GameObject gun;
    public AudioSource shootsfx, ambience, scaryendgamemusic;
    public RawImage transition;
    public RawImage transitionoverlay;
    public Text pressanykeytoreturntomainmenu;
    bool canreturn;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // This guard stops a second entry into the trigger from starting the cutscene twice.
        if(triggered) return;
        triggered = true;

        // The achievement loader is called only in build index 9: first with 1, then with 2 when
        // that call returns false.
        if(SceneManager.GetActiveScene().buildIndex == 9)
        {
            if(!settingsachivmentloader.trueend(1))
            settingsachivmentloader.trueend(2);
        }
        globalvars.cantpause = true;
        globalvars.canmove = false;
        // Velocity is zeroed so physics does not carry the player while the coroutine moves the
        // transform directly.
        player.GetComponent<Rigidbody2D>().velocity= Vector2.zero;

        gameObject.transform.GetChild(0).gameObject.SetActive(true);

        globalvars.isincutscene = true;

        StartCoroutine(scriptedcutscene());
    }

    IEnumerator scriptedcutscene()
    {
        //Move to node one.
        Vector2 targetPosition = nodearr[0].transform.position;

        while (Vector2.Distance(player.transform.position, targetPosition) > 0.01f)
        {
            // Steps 0.02 units per loop until within 0.01, e.g. a 1-unit distance takes about 50
            // steps; each wait lasts at least one frame, so the speed depends on frame rate.
            player.transform.position = Vector2.MoveTowards(player.transform.position, targetPosition, 0.02f);

            yield return new WaitForSeconds(0.003f);
        }

        yield return message();

        //Move to node two.
        targetPosition = nodearr[1].transform.position;

        while (Vector2.Distance(player.transform.position, targetPosition) > 0.01f)
        {
            player.transform.position = Vector2.MoveTowards(player.transform.position, targetPosition, 0.01f);

            yield return new WaitForSeconds(0.004f);
        }

        yield return suicide();
    }
    IEnumerator message()
    {
        messagetxt.text = "NO NO NO";
        yield return utils.FadeInText(messagetxt,1);
        yield return utils.FadeOutText(messagetxt,1);
        yield return new WaitForSeconds(1);

        messagetxt.text = "Theres no exit!";
        yield return utils.FadeInText(messagetxt,1);
        yield return utils.FadeOutText(messagetxt,1);
        yield return new WaitForSeconds(1);

        messagetxt.text = "I AM STUCK HERE FOREVER.";
        yield return utils.FadeInText(messagetxt,1);
        yield return utils.FadeOutText(messagetxt,1);
        yield return new WaitForSeconds(1);

        messagetxt.color = new Color(0.25f,0,0);
        messagetxt.text = "Theres no point in existing anymore.";
        yield return utils.FadeInText(messagetxt,1);
        yield return utils.FadeOutText(messagetxt,1);
    }

    IEnumerator suicide()
    {
        gun.SetActive(true);

        // The target keeps the current x and y Euler angles and sets only z to 132 degrees,
        // turning at most 2 degrees per loop, and each step waits for a camera shake to finish.
        while (Quaternion.Angle(gun.transform.rotation, Quaternion.Euler(gun.transform.rotation.eulerAngles.x, gun.transform.rotation.eulerAngles.y, 132f)) > 0.01f)
        {
            gun.transform.rotation = Quaternion.RotateTowards(gun.transform.rotation, Quaternion.Euler(gun.transform.rotation.eulerAngles.x, gun.transform.rotation.eulerAngles.y, 132f), 2f);
            yield return shake.Shake(0.05f,0.08f);
            yield return null;
        }
        transition.color = new Color(0,0,0, 1);
        Instantiate(shootsfx.gameObject).SetActive(true);
        ambience.volume = 0;

        scaryendgamemusic.Play();
        yield return new WaitForSeconds(2);

        transitionoverlay.gameObject.SetActive(true);
        pressanykeytoreturntomainmenu.gameObject.SetActive(true);
        yield return utils.FadeOut(transitionoverlay,2);
        yield return new WaitForSeconds(1);

        canreturn = true;
    }

    IEnumerator gotomenu()
    {
        isfadingout = true;
        yield return utils.FadeIn(transitionoverlay,0.8f);
        globalvars.resetvars();
        globalvars.cantpause = false;
        SceneManager.LoadScene(1);
        isfadingout = false;
    }

    void Update()
    {
        if(canreturn)
        {
            if(controllerutils.controlleranykeypressed() || Input.anyKey)
            {
                if(isfadingout) return;
                StartCoroutine(gotomenu());
            }
        }
    }
}
