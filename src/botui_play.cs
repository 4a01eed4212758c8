/*
 * The Play button stores the slider value, truncated to int, as globalvars.botdiff and loads the
 * scene at build index 7.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class botui_play : MonoBehaviour
{
    public Slider slider;
    public Button play;
    void Start()
    {
        play.onClick.AddListener(() => { clickevents(1); });
    }
    void clickevents(int e)
    {
        if(e==1)
        {
            globalvars.botdiff= (int)slider.value;
            SceneManager.LoadScene(7);
        }
    }
}
