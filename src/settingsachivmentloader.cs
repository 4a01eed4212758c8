/*
 * Achievements and reset screen. Reload reads each achievement's PlayerPrefs key and shows either
 * its logo and name or the locked texture. The static per-achievement functions serve as the
 * achievement store: mode 1 asks whether the key exists, mode 2 sets it to 1, and any other mode
 * returns true without touching storage. The reset button asks for confirmation (through confirmui
 * with a mouse, or by pressing twice with a pad), then deletes stats and achievements and
 * refreshes both screens. Holding Left Shift on yes instead wipes all PlayerPrefs and persistent
 * files and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using XInputDotNetPure;
public class settingsachivmentloader : MonoBehaviour
{

    public Button confirm_btn;
    public Button yes;
    public Button no;
    public GameObject confirmui;
    public Text confirmtxt;
    /// <summary>
    /// Pad-only confirmation flag. The first confirm press sets it and the second one deletes.
    /// OnDisable clears it, so leaving the screen cancels a pending confirmation.
    /// </summary>
    bool confirmed;

    public RawImage logoelembadend;
    public RawImage logoelemgoodend;
    public RawImage logoelem1979;
    public RawImage logoelemreadallaboutit;
    public RawImage logoelemsuicideman;
    public RawImage logoendlessbeat;
    public RawImage logobestrank;
    public RawImage trueendingrank;



    public Text acnamebadend;
    public Text acnamegoodend;
    public Text acname1979;
    public Text acnamereadallaboutit;
    public Text acnamesuicideman;
    public Text acnameendlessbeat;
    public Text acnamebestrankbeat;
    public Text acnametrueendingbeat;

    public Texture2D bestranklogo;
    public Texture2D _1979logo;
    public Texture2D badendlogo;
    public Texture2D goodendlogo;
    public Texture2D readallaboutitlogo;
    public Texture2D suicidemanlogo;
    public Texture2D endlessbeatlogo;
    public Texture2D trueendingbeatlogo;
    /// <summary>
    /// Texture shown for every achievement whose key is absent.
    /// </summary>
    public Texture2D locked;

    /// <summary>
    /// The confirm hint text is shown only while a pad is connected, since the pad path skips the
    /// confirmui dialog.
    /// </summary>
    void FixedUpdate()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            confirmtxt.gameObject.SetActive(true);
        }
        else
        {
            confirmtxt.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Removes the stat and achievement keys one by one, leaving other PlayerPrefs such as "mp_exp"
    /// and "totaltime" in place. statloader.reload then refreshes kills and wins through
    /// statloader's static Texts, so a statloader must already have run Start. Reload afterwards
    /// shows every achievement as locked.
    /// </summary>
    void deletestatsandachivments()
    {
        PlayerPrefs.DeleteKey("totalkills");
        PlayerPrefs.DeleteKey("totalwins");
        PlayerPrefs.DeleteKey("suicideman");
        PlayerPrefs.DeleteKey("readallaboutit");
        PlayerPrefs.DeleteKey("badend");
        PlayerPrefs.DeleteKey("goodend");
        PlayerPrefs.DeleteKey("1979");
        PlayerPrefs.DeleteKey("endlessbeat");
        PlayerPrefs.DeleteKey("bestrank");
        PlayerPrefs.DeleteKey("trueend");
        statloader.reload();
        Reload();
    }
    void Start()
    {
        uicontrollerbrowse.disabled = false;
        // Event codes: 3 is the reset button, 2 the dialog's yes, and 1 its no.
        confirm_btn.onClick.AddListener(() => {
            Event(3);
        });
        yes.onClick.AddListener(() => {
            Event(2);
        });
        no.onClick.AddListener(() => {
            Event(1);
        });
        // The achievement display is built once here and rebuilt only after a reset.
        Reload();
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            // Back closes the whole screen and gives control back to uicontrollerbrowse.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                uicontrollerbrowse.disabled = false;
                gameObject.SetActive(false);
            }
        }
    }

    void Event(int type)
    {
        switch (type)
        {
            case 1:
                uicontrollerbrowse.disabled = false;
                confirmui.SetActive(false);
                break;
            case 2:
                //DELETE EVERYTHING KEY
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    // Yes with Left Shift held clears every PlayerPrefs key, then deletes every
                    // file under persistentDataPath, subfolders included, before quitting.
                    PlayerPrefs.DeleteAll();
                    DirectoryInfo directory = new DirectoryInfo(Application.persistentDataPath);

                    // A failed file deletion is logged and ends the loop, leaving the remaining
                    // files in place, but the application still quits.
                    try
                    {
                        foreach (FileInfo file in directory.EnumerateFiles("*.*", SearchOption.AllDirectories))
                        {
                            file.Delete();
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message);
                    }
                    Application.Quit();
                }
                else
                {
                    deletestatsandachivments();
                    confirmui.SetActive(false);
                }
                break;
            case 3:
                // With a pad connected, no dialog opens and confirm needs two presses. Without a
                // pad, confirmui opens and yes or no decides.
                if(GamePad.GetState(PlayerIndex.One).IsConnected)
                {
                    if(confirmed)
                    {
                        deletestatsandachivments();
                        // The next deletion asks to be confirmed again.
                        confirmed = false;
                    }
                    else
                    {
                        confirmed = true;
                    }
                }
                else
                {
                    confirmui.SetActive(true);
                }
                break;

        }
    }

    private void OnDisable()
    {
        confirmed = false;
    }

    /// <summary>
    /// Mode 1 checks only that the key exists, not its value, so any stored value counts as
    /// unlocked. Every achievement function below follows this same pattern with its own key.
    /// </summary>
    public static bool suicideman(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("suicideman");
            case 2:
                // Mode 2 writes 1; calling it again rewrites the same value, so repeated unlocks
                // are harmless.
                PlayerPrefs.SetInt("suicideman", 1);
                return true;
            default:
                return true;
        }
    }
    public static bool trueend(int type) //for achivements;
    {
        // Logs "called" on every call, including each time Reload checks it.
        Debug.Log("called");
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("trueend");
            case 2:
                PlayerPrefs.SetInt("trueend", 1);
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// ffaendgameui_script checks mode 1 and then sets mode 2 when the experience total crosses its
    /// threshold.
    /// </summary>
    public static bool bestrank(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("bestrank");
            case 2:
                PlayerPrefs.SetInt("bestrank", 1);
                return true;
            default:
                return true;
        }
    }

    public static bool endlessbeat(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("endlessbeat");
            case 2:
                PlayerPrefs.SetInt("endlessbeat", 1);
                return true;
            default:
                return true;
        }
    }

    public static bool readallaboutit(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("readallaboutit");
            case 2:
                PlayerPrefs.SetInt("readallaboutit", 1);
                return true;
            default:
                return true;
        }
    }
    /// <summary>
    /// Mode 1 of badend and goodend also drives anticheat's start check, which quits when neither
    /// key exists.
    /// </summary>
    public static bool badend(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("badend");
            case 2:
                PlayerPrefs.SetInt("badend", 1);
                return true;
            default:
                return true;
        }
    }
    public static bool goodend(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("goodend");
            case 2:
                PlayerPrefs.SetInt("goodend", 1);
                return true;
            default:
                return true;
        }
    }
    public static bool _1979(int type) //for achivements;
    {
        switch (type)
        {
            case 1: //if achivement uneeded or unlocked return true
                return PlayerPrefs.HasKey("1979");
            case 2:
                PlayerPrefs.SetInt("1979", 1);
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// Each of the eight achievements maps to one RawImage and one Text. A present key shows its
    /// logo and an "[unlocked]" label; an absent key shows the locked texture and "locked". Every
    /// call here uses mode 1, so Reload only reads.
    /// </summary>
    void Reload()
    {

        if (suicideman(1))
        {
            logoelemsuicideman.texture = suicidemanlogo;
            acnamesuicideman.text = "suicideman [unlocked]";
            Debug.Log(suicideman(1));
        }
        else
        {
            logoelemsuicideman.texture = locked;
            acnamesuicideman.text = "locked";
            Debug.Log(suicideman(1));
        }


        if (readallaboutit(1))
        {
            logoelemreadallaboutit.texture = readallaboutitlogo;
            acnamereadallaboutit.text = "readallaboutit [unlocked]";
        }
        else
        {
            Debug.Log(readallaboutit(1));
            logoelemreadallaboutit.texture = locked;
            acnamereadallaboutit.text = "locked";
        }

        if (badend(1))
        {
            logoelembadend.texture = badendlogo;
            acnamebadend.text = "badend [unlocked]";
        }
        else
        {
            logoelembadend.texture = locked;
            acnamebadend.text = "locked";
        }


        if (goodend(1))
        {
            logoelemgoodend.texture = goodendlogo;
            acnamegoodend.text = "goodend [unlocked]";
        }
        else
        {
            logoelemgoodend.texture = locked;
            acnamegoodend.text = "locked";
        }

        if (_1979(1))
        {
            logoelem1979.texture = _1979logo;
            acname1979.text = "1979 [unlocked]";
        }
        else
        {
            logoelem1979.texture = locked;
            acname1979.text = "locked";
        }

        if (endlessbeat(1))
        {
            logoendlessbeat.texture = endlessbeatlogo;
            acnameendlessbeat.text = "endless mode completed [unlocked]";
        }
        else
        {
            logoendlessbeat.texture = locked;
            acnameendlessbeat.text = "locked";
        }
        // The label shown for bestrank differs from its key name.
        if (bestrank(1))
        {
            logobestrank.texture = bestranklogo;
            acnamebestrankbeat.text = "not in copper. [unlocked]";
        }
        else
        {
            logobestrank.texture = locked;
            acnamebestrankbeat.text = "locked";
        }

        if (trueend(1))
        {
            trueendingrank.texture = trueendingbeatlogo;
            acnametrueendingbeat.text = "true ending beaten [unlocked]";
        }
        else
        {
            trueendingrank.texture = locked;
            acnametrueendingbeat.text = "locked";
        }
    }
}
