/*
 * Fills the stats panel. Start finds the child Text objects by name and shows total kills and wins
 * from PlayerPrefs. Total play time is decrypted and shown as minutes:seconds, or as "none" when
 * nothing is saved.
 */
using UnityEngine;
using UnityEngine.UI;
public class statloader : MonoBehaviour
{
    /// <summary>
    /// Static so that reload can refresh kills and wins from the settings screen; they stay null
    /// until Start has run on a statloader.
    /// </summary>
    static Text totalkills;
    static Text totalwins;
    static Text totaltime;
    string totalplaytimetext;
    // Start is called before the first frame update
    void Start()
    {
        try
        {
            totalplaytimetext = Encryption.DecryptString(PlayerPrefs.GetString("totaltime", ""), globalvars.key);//a missing or unreadable value shows 0:00
        }
        catch(System.Exception)
        {
            // If decryption throws, the text falls back to "0".
            totalplaytimetext = "0";
        }
        // Children whose names do not match any case are ignored; a missing name leaves its field
        // unset.
        foreach(Text item in GetComponentsInChildren<Text>())
        {
            switch(item.name)
            {
                case "totalkillscount": totalkills = item; break;
                case "totalcompletions": totalwins = item; break;
                case "totaltime": totaltime = item; break;
            }
        }

        // No saved play time shows "none".
        if(PlayerPrefs.GetString("totaltime", "") == "")
        {
            totaltime.text = "none";
        }
        else
        {
            totaltime.text = totaltimestr();
        }
        totalkills.text = PlayerPrefs.GetInt("totalkills", 0).ToString();
        totalwins.text = PlayerPrefs.GetInt("totalwins", 0).ToString();
    }

    /// <summary>
    /// Refreshes only kills and wins; play time keeps the text from Start.
    /// </summary>
    public static void reload()
    {
        totalkills.text = PlayerPrefs.GetInt("totalkills", 0).ToString();
        totalwins.text = PlayerPrefs.GetInt("totalwins", 0).ToString();
    }

    string totaltimestr()
    {
        long longtotalplaytime;
        long.TryParse(totalplaytimetext, out longtotalplaytime);
        int minutes = (int)(longtotalplaytime / 60);
        // For example, 125 seconds gives 2 minutes and 5 seconds, shown as "2:05". Text that does
        // not parse makes TryParse give 0, shown as "0:00".
        int seconds = (int)longtotalplaytime % 60;
        Debug.Log(string.Format("{0}:{1:00}", minutes, seconds));
        return string.Format("{0}:{1:00}", minutes, seconds);
    }
}
