/*
 * Shows every object in exitbtns while no pad is connected on player one, and hides them while one
 * is.
 */
using UnityEngine;
using XInputDotNetPure;

public class menucontrollerexitbtnfixes : MonoBehaviour
{
    public GameObject[] exitbtns;

    bool connected;
    private void FixedUpdate()
    {

        // Checks run each physics step but only change objects when the connection state differs
        // from the stored one. Since connected starts false, a game started without a pad leaves
        // the buttons as they were set up.
        if(connected != GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).IsConnected)
            {
                connected = true;
                foreach (var i in exitbtns)
                {
                    i.SetActive(!connected);
                }
            }
            else
            {
                connected = false;
                foreach (var i in exitbtns)
                {
                    i.SetActive(!connected);
                }
            }
        }
    }
}
