/*
 * Wires four buttons to one dispatcher that either starts the editor scene for a new map name,
 * plays a saved custom level, or opens the level folder or the editor guide with the system's
 * default handler. Both scene paths call globalvars.resetvars before writing
 * globalvars.createdmapname, so the reset cannot undo the chosen name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class leveleditorui : MonoBehaviour
{
    public Button createlvlbtn;
    public Button playalvl;
    public Button openmapdir;
    public Button opentutorialbtn;
    public InputField inputfieldnameeditor;
    public InputField inputfieldloadlvl;

    void Start()
    {
        createlvlbtn.onClick.AddListener(() =>
        {
            clickevents(1);
        });
        playalvl.onClick.AddListener(() =>
        {
            clickevents(2);
        });
        openmapdir.onClick.AddListener(() =>
        {
            clickevents(3);
        });
        opentutorialbtn.onClick.AddListener(() =>
        {
            clickevents(4);
        });
    }

    private void clickevents(int type)
    {
        switch (type)
        {
            case 1:
                // Names must be 1 to 17 characters long; an empty or 18-character name makes the
                // click do nothing.
                if (inputfieldnameeditor.text.Length < 1 || inputfieldnameeditor.text.Length > 17)
                    return;
                globalvars.resetvars();
                globalvars.createdmapname = inputfieldnameeditor.text;
                SceneManager.LoadScene(10);
                break;
            case 2:
                if (inputfieldloadlvl.text.Length < 1 || inputfieldloadlvl.text.Length > 17)
                    return;
                // No separator is added: for name abc the path checked is customlevelpath followed
                // directly by abc.json. A missing file stops the load.
                if (!File.Exists(globalvars.customlevelpath + inputfieldloadlvl.text + ".json"))
                    return;
                globalvars.resetvars();
                globalvars.createdmapname = inputfieldloadlvl.text;
                SceneManager.LoadScene(11);
                break;
            case 3:
                // UseShellExecute makes the operating system open the folder in its file browser
                // rather than start it as a program.
                Process.Start(new ProcessStartInfo(globalvars.customlevelpath) { UseShellExecute = true });
                break;
            case 4:
                // The guide text opens in whatever program the system links to .txt files.
                Process.Start(new ProcessStartInfo(Application.persistentDataPath + "/leveleditorguide.txt") { UseShellExecute = true });
                break;
        }
    }
}
