using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class anticheat : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Quits with exit code 1 unless the badend or goodend key exists in PlayerPrefs.
        if(!settingsachivmentloader.badend(1) && !settingsachivmentloader.goodend(1))
        {
            Debug.Log("cheater detected quitting");
            Application.Quit(1);//cannot find any saves
        }
    }

    //Bools
    public static bool ischeating()
    {
        // Any one of these flags counts as cheating.
        if (globalvars.god == true || globalvars.issonicc == true || globalvars.noreload == true)
        {
            return true;
        }
        else
        { return false; }
    }

}
