/*
 * Shows how long an endless run lasted, splitting the shared second counter into two-digit hours,
 * minutes and seconds; 3725 s gives 01, 02, 05.
 */
using UnityEngine;
using UnityEngine.UI;

public class endlessgameoveradds : MonoBehaviour
{
    public Text timeplayed;
    void Start()
    {
        {
            int hours = globalvars.endlessmodesectimer / 3600;
            int minutes = (globalvars.endlessmodesectimer % 3600) / 60;
            int seconds = globalvars.endlessmodesectimer % 60;
            timeplayed.text = $"youve survived for\n{hours:00} hours {minutes:00} minutes {seconds:00} seconds";
        }
    }
}
