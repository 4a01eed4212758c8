/*
 * Activates birthday on one fixed day of the year, or winter for one whole month, by the local
 * system clock at scene start. Neither object is deactivated otherwise.
 */
using UnityEngine;

public class timeeastereggs : MonoBehaviour
{
    public GameObject birthday;
    public GameObject winter;

    int month;
    int day;

    // Start is called before the first frame update
    void Start()
    {
        month = System.DateTime.Now.Month;
        day = System.DateTime.Now.Day;

        if (day == 27 && month == 2)
        {
            birthday.SetActive(true);
            return;
        }

        if (month == 12)
        {
            winter.SetActive(true);
        }
    }


}
