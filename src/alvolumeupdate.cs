/*
 * At startup, scales each AudioSource found, inactive ones included, by the global volume, capping
 * the result at 1.
 */
using UnityEngine;

public class alvolumeupdate : MonoBehaviour
{
    private AudioSource[] audiosourcearr;
    // Start is called before the first frame update
    void Start()
    {
        audiosourcearr = FindObjectsOfType<AudioSource>(true);
        foreach (var source in audiosourcearr)
        {
            // Example: 0.8 at a global volume of 1.5 gives 1.2, so 1 is used.
            if ((source.volume * globalvars.volume) > 1)
            {
                source.volume = 1;
            }
            else
            {
                source.volume = source.volume * (float)globalvars.volume;
            }
        }
    }
}
