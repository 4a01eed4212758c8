/*
 * Ends a level when the player enters the trigger. It saves the seconds counted in Update as the
 * level's time when they beat the stored value and the anticheat check passes, then fades the exit
 * image in and loads scene 1. Seconds are counted only in build indices 12 to 15 and pause while
 * the player is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ontriggerreturntomenu : MonoBehaviour
{
    RawImage transition;
    float timer = 0;
    int seconds = 0;
    void Start()
    {
        // Needs an object tagged exit that has a RawImage in the scene.
        transition = GameObject.FindGameObjectWithTag("exit").GetComponent<RawImage>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            StartCoroutine(triggered());
        }
    }

    IEnumerator triggered()
    {
        // Any exception while saving is swallowed so the fade and scene load still happen.
        try
        {
            if (!anticheat.ischeating())
            {
                // Stored per scene under time_ plus the build index; a missing key reads as 0, so
                // the first finish with any seconds is saved, and later a larger count replaces
                // the old one.
                if(PlayerPrefs.GetInt(string.Format("time_{0}", SceneManager.GetActiveScene().buildIndex)) < seconds)
                {
                    PlayerPrefs.SetInt(string.Format("time_{0}", SceneManager.GetActiveScene().buildIndex), seconds);
                }
                PlayerPrefs.Save();

            }
        }
        catch (System.Exception)
        {
        }
        yield return utils.FadeIn(transition, 0.5f);
        SceneManager.LoadScene(1);
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 12 || SceneManager.GetActiveScene().buildIndex == 13 || SceneManager.GetActiveScene().buildIndex == 14 || SceneManager.GetActiveScene().buildIndex == 15)
        {
            if (globalvars.dead)
            {
                return;
            }
            Debug.Log("works");
            timer += Time.deltaTime;
            // Any time past 1 s is dropped when timer resets, so each counted second is slightly
            // longer than real time.
            if (timer >= 1)
            {
                seconds++;
                timer = 0;
            }
        }
    }
}
