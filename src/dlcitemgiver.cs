/*
 * Gives a loadout chosen by type once, on the first frame after the timer, counting down from 1,
 * drops below zero; ran is set before granting, so it never repeats.
 */
using UnityEngine;

public class dlcitemgiver : MonoBehaviour
{
    public int type; // 1 blue 2 brown
    bool ran;
    float timer = 1;
    void Update()
    {
        if (timer < 0 && !ran)
        {
            ran = true;
            // Types 1 and 2 set speed, gun and ammo; 3 gives a Glock with 60 ammo and no speed
            // change; 4 gives an AR with 90 ammo; any other value grants nothing.
            switch (type)
            {
                default:
                    break;

                case 1:
                    globalvars.bonusspeed = 3;
                    globalvars.inventory.Add(globalvars.items.Shotgun);
                    globalvars.totalammo = 150;
                    break;

                case 2:
                    globalvars.bonusspeed = 1;
                    globalvars.inventory.Add(globalvars.items.AR);
                    globalvars.totalammo = 120;
                    break;

                case 3:
                    globalvars.inventory.Add(globalvars.items.Glock);
                    globalvars.totalammo = 60;
                    break;

                case 4:
                    globalvars.inventory.Add(globalvars.items.AR);
                    globalvars.totalammo = 90;
                    globalvars.bonusspeed = 1;
                    break;
            }
        }
        else if (!ran && timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }
}
