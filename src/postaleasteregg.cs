/*
 * Runs a one-time inspect interaction on a trigger. While the player is inside, a prompt matching
 * the input device is shown once, and pressing A on the first pad or E on the keyboard starts
 * postaleff and marks the object as used. postaleff raises rw's alpha in 0.001 steps every 0.01 s,
 * plays the sound, waits a second, lowers it the same way, hides the image and shows a closing
 * notification.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using XInputDotNetPure;

public class postaleasteregg : MonoBehaviour
{
    /// <summary>
    /// Set as the effect starts, which stops Update from handling any further input here.
    /// </summary>
    bool interacted;
    bool interactmsgshowed;
    public Text message;
    bool near;

    public RawImage rw;
    public AudioSource postalsfx;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = true;
        }
    }
    /// <summary>
    /// Stay keeps near true on every physics step inside the trigger, not just on entry.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }
    void Update()
    {
        if (!interacted)
        {
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                // Only one prompt is shown per object, even if the player switches between pad and
                // keyboard.
                if (near && !interactmsgshowed)
                {
                    interactmsgshowed = true;
                    StartCoroutine(utils.send_notification("Press A to inspect.", message));
                }
                if (near)
                {
                    if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
                    {
                        StartCoroutine(postaleff());
                        interacted = true;
                    }
                }
            }
            else
            {
                if (near && !interactmsgshowed)
                {
                    interactmsgshowed = true;
                    StartCoroutine(utils.send_notification("Press E to inspect.", message));
                }
                if (near)
                {
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        StartCoroutine(postaleff());
                        interacted = true;
                    }
                }
            }
        }
    }
    IEnumerator postaleff()
    {
        rw.gameObject.SetActive(true);
        // Kept as decimal so the 0.001 steps add up exactly; 40 steps reach 0.04, each waiting at
        // least 0.01 s.
        decimal progress = 0;
        while(rw.color.a != 0.04f)
        {
            progress += 0.001m;
            yield return new WaitForSeconds(0.01f);
            rw.color = new Color(rw.color.r, rw.color.g, rw.color.b, (float)progress);
        }
        postalsfx.Play();
        yield return new WaitForSeconds(1);
        // Counts back down by the same steps until the alpha reads 0.
        while (rw.color.a != 0)
        {
            progress -= 0.001m;
            yield return new WaitForSeconds(0.01f);
            rw.color = new Color(rw.color.r, rw.color.g, rw.color.b, (float)progress);
        }
        rw.gameObject.SetActive(false);
        // Yielding on the notification keeps this coroutine alive until the notification finishes.
        yield return utils.send_notification("Its a copy of postal 1.", message);

    }
}
