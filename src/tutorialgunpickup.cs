using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// A gun lying in the tutorial room. Walking up to it and pressing the interact key (A on a pad)
/// picks it up: tutorialscript reads globalvars.tutorialgunpickedup and hands over the Glock.
/// </summary>
public class tutorialgunpickup : MonoBehaviour
{
    bool near;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = false;
        }
    }

    void Update()
    {
        if (!near)
        {
            return;
        }
        bool pressed;
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            pressed = GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed;
        }
        else
        {
            pressed = Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]);
        }
        if (pressed)
        {
            pickup();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// What the pickup does before it hides itself; newspaperpickup gives its own.
    /// </summary>
    protected virtual void pickup()
    {
        globalvars.tutorialgunpickedup = true;
    }
}
