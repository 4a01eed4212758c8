/*
 * Counts whole seconds into globalvars.endlessmodesectimer from zero, stopping while
 * globalvars.dead is set; resetting timer to 0 drops any fraction past the second.
 */
using UnityEngine;

public class endlesstimer : MonoBehaviour
{
    
    void Start()
    {
        globalvars.endlessmodesectimer = 0;
    }
    float timer;
    void Update()
    {
        if (globalvars.dead)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            globalvars.endlessmodesectimer++;
            timer = 0;
        }
    }
}
