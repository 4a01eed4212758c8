/*
 * Drives the main menu: at start it loads saved keybinds from the preferences file, sets the
 * version label, and wires each button to a numeric code handled by clickevent. Codes that change
 * scenes or quit go through the itransition coroutine, which fades the transition image first and
 * guards against overlapping runs with the transitioning flag. Panels are shown and hidden
 * directly, and opening the level editor or extra-content panel sets uicontrollerbrowse.disabled,
 * which their close buttons and the back key clear again. Endless and multiplayer both need a
 * recorded win and share one notice flag.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XInputDotNetPure;

public class mainmenu : MonoBehaviour
{
    public Button endlessmode;
    public Button closesettingsui;
    public Button settingsbtn;
    public Button playbtn;
    public Button quitbtn;
    public Button upgradesbtn;
    public Button quitupgradesui;
    public Button multiplayerbtn;
    public Button leveleditor;
    public Button leveleditorexit;
    public Button dlcbtn;
    public Button dlcuiexit;
    public GameObject Multiplayerui;
    public GameObject upgradeui;
    public GameObject playwarn;
    public GameObject settingsui;
    public GameObject leveleditorui;
    public GameObject dlcui;
    public Text buildint;
    public Text notificationtxt;
    public RawImage transition;
    private bool transitioning;

    void Start()
    {
        uicontrollerbrowse.disabled = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        globalvars.resetvars();
        globalvars.isinfoshowingendless = false;
        if (File.Exists(globalvars.preferencesfile))
        {
            string[] lines = File.ReadAllLines(globalvars.preferencesfile);
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line is Base64; a malformed line throws here, and the decoded bytes are
                // held as UTF-8 text until the count check.
                byte[] decoded = Convert.FromBase64String(lines[i]);
                lines[i] = System.Text.Encoding.UTF8.GetString(decoded);
            }
            // Binds are loaded only when there is one line per keybind; otherwise the file is
            // deleted and the current binds stay.
            if (lines.Length == globalvars.keybinds.Length)
            {
                // The saved binds replace the current ones: the inverse of savepreferences.
                for (int i = 0; i < lines.Length; i++)
                {
                    // The text is turned back into bytes and the first four read as an Int32 in
                    // the machine's byte order; a line under four bytes throws.
                    globalvars.keybinds[i] = BitConverter.ToInt32(System.Text.Encoding.UTF8.GetBytes(lines[i]), 0);
                }
            } else
            {
                File.Delete(globalvars.preferencesfile);
                Debug.LogWarning("Number of lines in preferences file does not match the length of keybinds array.");
            }
        } else
        {
            Debug.LogWarning("Preferences file does not exist.");
        }
        // Development wins over outdated, and outdated is shown only when isgolded is false.
        if (globalvars.develop)
        {
            buildint.text = "v " + Application.version + " [development build]";
        } else if (globalvars.outdated && !globalvars.isgolded) {
            buildint.text = "v " + Application.version + " [outdated]";
        } else {
            buildint.text = "v " + Application.version;
        }
        // Codes are not in button order: play sends 5, quit 3, endless 8; clickevent maps each
        // one.
        multiplayerbtn.onClick.AddListener(() =>
        {
            clickevent(9);
        });
        closesettingsui.onClick.AddListener(() =>
        {
            clickevent(7);
        });
        settingsbtn.onClick.AddListener(() =>
        {
            clickevent(6);
        });
        quitupgradesui.onClick.AddListener(() =>
        {
            clickevent(1);
        });
        upgradesbtn.onClick.AddListener(() =>
        {
            clickevent(2);
        });
        quitbtn.onClick.AddListener(() =>
        {
            clickevent(3);
        });
        playbtn.onClick.AddListener(() =>
        {
            clickevent(5);
        });
        endlessmode.onClick.AddListener(() =>
        {
            clickevent(8);
        });
        leveleditor.onClick.AddListener(() =>
        {
            clickevent(10);
        });
        leveleditorexit.onClick.AddListener(() =>
        {
            clickevent(11);
        });
        // The extra-content button stays visible only when isgolded is set and either
        // isrunningoncd returns true or develop is set; in every other case it is hidden and
        // neither it nor dlcuiexit gets a listener.
        if (piracyutils.isrunningoncd() || globalvars.develop)
        {
            if (globalvars.isgolded)
            {
                dlcbtn.gameObject.SetActive(true);
                dlcbtn.onClick.AddListener(() =>
                {
                    clickevent(12);
                });
                dlcuiexit.onClick.AddListener(() =>
                {
                    clickevent(13);
                });
            } else
            {
                dlcbtn.gameObject.SetActive(false);
            }
        } else
        {
            dlcbtn.gameObject.SetActive(false);
        }
    }

    IEnumerator itransition(int type)
    {
        // While one transition runs, later calls end at once. Only the refused endless case clears
        // the flag again, since the other cases leave the scene or quit.
        if (transitioning) yield break;
        transitioning = true;
        switch (type)
        {
            case 1:
                yield return utils.FadeIn(transition, 0.5f);
                globalvars.resetvars();
                if (PlayerPrefs.HasKey("playwarn"))
                {
                    if (globalvars.trueendisfin)
                    {
                        // Scene 9 is chosen only when trueendisfin is set and badend(1) and
                        // goodend(1) hold but trueend(1) does not; every other case loads scene 2.
                        if (settingsachivmentloader.badend(1) && settingsachivmentloader.goodend(1) && !settingsachivmentloader.trueend(1))
                        {
                            SceneManager.LoadScene(9);
                        } else
                        {
                            SceneManager.LoadScene(2);
                        }
                    } else
                    {
                        SceneManager.LoadScene(2);
                    }
                }
                else
                {
                    // Storing the key means only the first play goes to the tutorial room.
                    PlayerPrefs.SetString("playwarn", "");
                    SceneManager.LoadScene(scenes.TUTORIAL_ROOM);
                }
                break;
            case 2:
                // With zero wins no fade happens; the flag is cleared so other buttons still work,
                // and the notice plays only while isinfoshowingendless is unset.
                if (PlayerPrefs.GetInt("totalwins", 0) > 0)
                {
                    yield return utils.FadeIn(transition, 0.5f);
                    SceneManager.LoadScene(5);
                } else
                {
                    transitioning = false;
                    if (!globalvars.isinfoshowingendless)
                    {
                        StartCoroutine(utils.fadeinandout(notificationtxt.gameObject, 2f, 1));
                        globalvars.isinfoshowingendless = true;
                    }
                }
                break;
            case 4:
                yield return utils.FadeIn(transition, 0.5f);
                Application.Quit(0);
                break;
            default:
                break;
        }
    }

    void clickevent(int type)
    {
        switch (type)
        {
            case 1:
                upgradeui.SetActive(false);
                break;
            case 2:
                // The upgrades panel opens only if closed, and it hides settings and the level
                // editor so one panel shows at a time.
                if (!upgradeui.activeSelf)
                {
                    settingsui.SetActive(false);
                    upgradeui.SetActive(true);
                    leveleditorui.SetActive(false);
                }
                break;
            case 3:
                StartCoroutine(itransition(4));
                break;
            case 4:
                Debug.Log("removed in remaster (cannot be accessed like this)");
                break;
            case 5:
                StartCoroutine(itransition(1));
                break;
            case 6:
                if (!settingsui.activeSelf)
                {
                    // When player one's pad is connected, waittillareleased is set before the
                    // settings panel opens.
                    GamePadState state = GamePad.GetState(PlayerIndex.One);
                    if (state.IsConnected)
                    {
                        uicontrollerbrowse.waittillareleased = true;
                    }
                    upgradeui.SetActive(false);
                    settingsui.SetActive(true);
                    leveleditorui.SetActive(false);
                }
                break;
            case 7:
                uicontrollerbrowse.disabled = false;
                settingsui.SetActive(false);
                break;
            case 8:
                StartCoroutine(itransition(2));
                break;
            case 9:
                // Multiplayer opens after one win; otherwise the same notice as endless shows, and
                // isinfoshowingendless lets it show once across both buttons.
                if (PlayerPrefs.GetInt("totalwins", 0) > 0)
                {
                    Multiplayerui.SetActive(true);
                    break;
                }
                if (globalvars.isinfoshowingendless)
                {
                    break;
                }
                globalvars.isinfoshowingendless = true;
                StartCoroutine(utils.fadeinandout(notificationtxt.gameObject, 2f, 1));
                break;
            case 10:
                // With a pad connected the editor refuses to open and only posts a notice;
                // otherwise it opens and turns controller browsing off until case 11 or the back
                // key.
                if (GamePad.GetState(PlayerIndex.One).IsConnected)
                {
                    StartCoroutine(utils.send_notification("the level editor dosent have controller support.", notificationtxt));
                    break;
                }
                leveleditorui.SetActive(true);
                upgradeui.SetActive(false);
                settingsui.SetActive(false);
                uicontrollerbrowse.disabled = true;
                break;
            case 11:
                leveleditorui.SetActive(false);
                upgradeui.SetActive(false);
                settingsui.SetActive(false);
                uicontrollerbrowse.disabled = false;
                break;
            case 12:
                // Toggles the panel, so pressing the button again closes it and gives browsing back.
                globalvars.waituntilnobuttonspressed = true;
                dlcui.SetActive(!dlcui.activeSelf);
                uicontrollerbrowse.disabled = dlcui.activeSelf;
                break;
            case 13:
                dlcui.SetActive(false);
                uicontrollerbrowse.disabled = false;
                break;
        }
    }

    void Update()
    {
        // The back key closes every open panel.
        if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.BACK]))
        {
            if (upgradeui.activeSelf)
            {
                upgradeui.SetActive(false);
            }
            if (settingsui.activeSelf)
            {
                settingsui.SetActive(false);
            }
            if (Multiplayerui.activeSelf)
            {
                Multiplayerui.SetActive(false);
            }
            // As their close buttons do, closing the editor and extra-content panels gives
            // controller browsing back.
            if (leveleditorui.activeSelf)
            {
                leveleditorui.SetActive(false);
                uicontrollerbrowse.disabled = false;
            }
            if (dlcui.activeSelf)
            {
                dlcui.SetActive(false);
                uicontrollerbrowse.disabled = false;
            }
        }
    }
}
