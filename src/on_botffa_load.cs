/*
 * Prepares a bot FFA match when the scene starts. It adds three weapons to the inventory, allows
 * moving, shooting and pausing, zeros the score, and fades the loading image out over two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class on_botffa_load : MonoBehaviour
{
    public RawImage loadin;
    int diff;//temp variable for diff
    // Start is called before the first frame update
    void Start()
    {
        uicontrollerbrowse.disabled = false;
        // Copies botdiff at scene start; the end-of-match screen later sets the global back to 0.
        diff = globalvars.botdiff;
        globalvars.tutorial_endless_mode_showed = true;
        globalvars.inventory.Add(globalvars.items.AR);
        globalvars.inventory.Add(globalvars.items.Glock);
        globalvars.inventory.Add(globalvars.items.Shotgun);
        globalvars.canmove = true;
        globalvars.cantpause = false;
        globalvars.canshoot = true;
        globalvars.ffascore = 0;
        StartCoroutine(utils.FadeOut(loadin, 2f));
    }
}
