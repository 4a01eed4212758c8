/*
 * Copies mana, zombies left and score from globalvars into three labels every physics step; each
 * label has its own try, so a missing one does not stop the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class endlessstats : MonoBehaviour
{
    public Text mana;
    public Text zombiesleft;
    public Text ffascore;
    void FixedUpdate()
    {
        try
        {
            mana.text = "mana: " + globalvars.mana;
        }
        catch (System.Exception) { }
        try
        {
            zombiesleft.text = "zombies left: " + globalvars.zombiesleft;
        }
        catch (System.Exception) { }
        try
        {
            ffascore.text = "score: " + globalvars.ffascore;
        }
        catch (System.Exception) { }
    }
}
