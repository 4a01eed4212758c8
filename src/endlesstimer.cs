using UnityEngine;

public class endlesstimer : MonoBehaviour
{
    
    void Start()
    {
        globalvars.endlessmodesectimer = 0;
    }
    float timer1;
    void Update()
    {
        // The count freezes once the player is dead, which keeps the final survival time.
        if (globalvars.dead)
        {
            return;
        }
        timer1 += Time.deltaTime;
        if (timer1 >= 1)
        {
            globalvars.endlessmodesectimer++;
            timer1 = 0;
        }
    }
}
