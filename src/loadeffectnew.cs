/*
 * Runs the opening loading screen. It restores normal time scale, shows the transition image and
 * decides whether the warning text is visible, then fades the image out, waits, fades it back in
 * and loads scene 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class loadeffectnew : MonoBehaviour
{
    public RawImage transition;
    public Text warning;
    private void Awake()
    {
        // Set to 1 because the WaitForSeconds steps in transit use scaled time and would not
        // finish while it is 0.
        Time.timeScale = 1;
        if(!transition.gameObject.activeSelf)
        {
            transition.gameObject.SetActive(true);
        }
        // The warning is shown only when isgolded is set, develop is off and
        // piracyutils.isrunningoncd returns false.
        if (!globalvars.isgolded)
        {
            warning.gameObject.SetActive(false);
        }
        else if(globalvars.develop)
        {
            warning.gameObject.SetActive(false);
        }
        else
        {
            if (!piracyutils.isrunningoncd())
            {
                warning.gameObject.SetActive(true);
            }
            else
            {
                warning.gameObject.SetActive(false);
            }
        }
    }
    private void Start()
    {
        StartCoroutine(transit());
    }

    IEnumerator transit()
    {
        // The waits add up to 3.5 s on top of the two fades, each given 1 s.
        yield return new WaitForSeconds(0.5f);
        yield return utils.FadeOut(transition, 1.0f);
        yield return new WaitForSeconds(2);
        yield return utils.FadeIn(transition, 1.0f);
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(1);
    }
}
