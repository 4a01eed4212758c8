/*
 * Every 0.5 seconds, rewrites objectivestext from globalvars.keystats, which runs from 0 to 2 as
 * the door-and-key task advances. Scenes with build index 5 or 9 get a fixed message instead, and
 * polling stops for them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class objectives : MonoBehaviour
{
    float timer;
    public Text objectivestext;
    bool disable;
    // Start is called before the first frame update
    void Start()
    {
        updateobjectives();
    }

    // Update is called once per frame
    void Update()
    {
        if (!disable)
        {
            // The timer accumulates frame time. At 0.5 seconds it resets to 0 and refreshes the
            // text, so changes to keystats show within about half a second.
            if (timer < 0.5f)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer = 0;
                updateobjectives();
            }
        }
    }

    public void updateobjectives()
    {
        // Setting disable stops Update from calling this again, so the fixed text for these scenes
        // is written once.
        if(SceneManager.GetActiveScene().buildIndex == 5)
        {
            objectivestext.text = "there are no objectives in endless mode.";
            disable = true;
            return;
        }
        else if(SceneManager.GetActiveScene().buildIndex == 9)
        {
            objectivestext.text = "there are no objectives.";
            disable = true;
            return;
        }
        // A keystats value outside 0 to 2 matches no case and leaves the previous text in place.
        switch (globalvars.keystats)
        {
            case 0:
                objectivestext.text = "no objectives found yet.\n(hint : interact with the door)";
            break;
            case 1:
                objectivestext.text = "find the key.\n(hint : explore)";
            break;
            case 2:
                objectivestext.text = "return to the door\nand use the key.";
            break;
        }
    }
}
