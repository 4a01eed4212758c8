/*
 * Static checks of the first XInput gamepad's buttons: whether any face, Start, Back, shoulder or
 * stick-click button is down, whether all four D-pad directions are up, and whether any D-pad
 * direction is down.
 */
using UnityEngine;
using XInputDotNetPure;

public class controllerutils : MonoBehaviour
{
    /// <summary>
    /// Returns true as soon as one of the listed buttons is found pressed, checking them in the
    /// order written.
    /// </summary>
    public static bool controlleranykeypressed() { 
        // Triggers and stick movement are not counted; only these ten digital buttons are.
        if (((GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.X == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.LeftShoulder == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.RightShoulder == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.LeftStick == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).Buttons.RightStick == ButtonState.Pressed)))
        {
            //button pressed
            return true;
        }
        return false; 

    }

    public static bool dpadisreleased() {
        // The nested checks stop at the first direction found pressed, so true means all four are
        // released at once.
        if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released)
        {
            if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Released)
            {
                if (GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Released)
                {
                    if (GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Released)
                    {
                        return true;

                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True while any D-pad direction is pressed.
    /// </summary>
    public static bool dpadispressed()
    {
        if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed ||
            GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
        {
            return true;

        }
        return false;
    }
}
