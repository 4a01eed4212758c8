/*
 * Types message into the typewritter text one character per 0.12 s of frame time, then loads scene
 * 1 after another 2 s. Once onload has waited 2 s and faded in the press-any-key text, any
 * keyboard or controller input skips straight to scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class typewriterload : MonoBehaviour
{
    float delay;
    int messageprt;
    public string message;
    public Text typewritter;
    public Text pressanykey;
    bool pressanykeyvisible;

    private void Start()
    {
        StartCoroutine(onload());
        PlayerPrefs.SetInt("loaded", 1);
    }

    private void Update()
    {
        if(pressanykeyvisible)
        {
            if(controllerutils.controlleranykeypressed() || Input.anyKeyDown)
            {
                globalvars.waituntilnobuttonspressed = true;
                SceneManager.LoadScene(1);
            }
        }
        if (messageprt < message.Length)
        {
            // Time past 0.12 s is dropped on reset, so a 20-character message takes at least 20 ×
            // 0.12 = 2.4 s to type.
            if(delay < 0.12f)
            {
                delay += Time.deltaTime;
            }
            else
            {
                typewritter.text += message[messageprt];
                // When the typed text so far equals exactly "fair warning", a line break and dash
                // are appended, and the rest of message continues after them.
                if(typewritter.text == "fair warning")
                {
                    typewritter.text += "\n\n -";
                }
                messageprt += 1;
                // delay paces the characters, then, once message is fully typed, counts the 2 s
                // before loading.
                delay = 0;
            }
        }
        else
        {
            if (delay > 2)
            {
                SceneManager.LoadScene(1);
            }
            else
            {
                delay += Time.deltaTime;
            }
        }
    }
    IEnumerator onload()
    {
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(utils.FadeInText(pressanykey, 1));
        // Input is only checked after this is set, so keys pressed during the first 2 s and the
        // fade are ignored.
        pressanykeyvisible = true;
    }
}
