/*
 * preferencesexist returns 1 when globalvars.preferencesfile is missing and 0 when it exists.
 * savepreferences overwrites that file with one line per entry of globalvars.keybinds, each being
 * Base64 of BitConverter.GetBytes for the value. It returns 0 on success, or 1 after logging any
 * exception.
 */
using System.IO;
using UnityEngine;

public class savefilemanager : MonoBehaviour
{
    public static int preferencesexist()
    {
        if (!File.Exists(globalvars.preferencesfile))
        {
            return 1;
        }
        return 0;
    }

    public static int savepreferences()
    {

        try
        {
            // StreamWriter with only a path replaces any existing contents, so the file holds just
            // the current keybinds.
            using (StreamWriter writer = new StreamWriter(globalvars.preferencesfile))
            {
                // Loop to write each key on a separate line
                for (int i = 0; i < globalvars.keybinds.Length; i++)
                {
                    writer.WriteLine(System.Convert.ToBase64String(System.BitConverter.GetBytes(globalvars.keybinds[i])));
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Failed to save preferences: " + e.Message);
            return 1;
        }
        return 0;
    }
}
