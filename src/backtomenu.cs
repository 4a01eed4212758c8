/*
 * Resets the shared state in globalvars, unpauses time and audio, and loads the scene at build
 * index 1 when the Button on the same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class backtomenu : MonoBehaviour
{
    Button btn;

    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { clicked(); });
    }

    void clicked()
    {
        globalvars.tutorialgunpickedup = false;
        globalvars.tutorialgunshoot = false;
        globalvars.paused=false;
        // Time.timeScale goes back to 1 so the loaded scene does not start frozen if the game was
        // paused.
        Time.timeScale=1;
        globalvars.health = 100;
        globalvars.stamina = 1;
        globalvars.inventory.Clear();
        globalvars.equipedgun = 0;
        globalvars.suicideman=false;
        globalvars.newspaperspickedup = 0;
        globalvars.resetvars();
        AudioListener.pause = false;
        SceneManager.LoadScene(1);
    }
}
