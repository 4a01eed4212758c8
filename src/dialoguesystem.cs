/*
 * Plays dialogue lines in a UI box as a coroutine, typing each line one character at a time while
 * swapping two face objects. Movement, shooting and pausing are locked at the start and restored
 * only after the last line.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;

public class dialoguesystem : MonoBehaviour
{
    public static IEnumerator dialogue(string[] dialoguetxtarr, float characterdelay, Text dialogueuitxt, GameObject[] faces, GameObject dialogueui)
    {
        foreach (string i in dialoguetxtarr)
        {
            print(i);
        }

        globalvars.canmove = false;
        globalvars.cantpause = true;
        globalvars.canshoot = false;
        dialogueui.SetActive(true);
        foreach (string s in dialoguetxtarr)
        {
            // Each character takes characterdelay in total, half with faces[1] shown and half with
            // faces[0]; for 0.1 that is 0.05 s each.
            foreach (char i in s.ToCharArray())
            {
                faces[0].SetActive(false);
                faces[1].SetActive(true);
                dialogueuitxt.text = dialogueuitxt.text + i;
                yield return new WaitForSeconds(characterdelay/2);
                faces[1].SetActive(false);
                faces[0].SetActive(true);
                yield return new WaitForSeconds(characterdelay/2);
                // Input.anyKey is true while any key is held, so holding a key fills in the whole
                // line after its first character.
                if (Input.anyKey)
                {
                    dialogueuitxt.text = s;
                    break;
                }


            }
            faces[1].SetActive(false);
            faces[0].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            dialogueuitxt.text = "";

        }



        dialogueuitxt.text = "";
        globalvars.canshoot = true;
        globalvars.canmove = true;
        globalvars.cantpause = false;
        dialogueui.SetActive(false);
    }
}
