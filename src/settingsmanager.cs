/*
 * Loads saved options from PlayerPrefs into the settings controls and the engine, then keeps both
 * in step. Start reads each key, sets the matching toggle, slider or label, and applies vsync,
 * resolution and the high-quality tagged objects. It hooks each control to onqualitychanged with a
 * type number only after the toggles are set, so those loading assignments do not write prefs
 * back; the two slider assignments come after the hooks and can fire them. OnEndEdit handles the
 * cursor color field, and Update closes the panel on Back.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class settingsmanager : MonoBehaviour
{
    public Button quality_low;
    public Button quality_high;
    public InputField hexcolor;
    public Text applymsg;
    public Text volumetxt;
    public Text sensititytxt;
    public Slider volumeslider;
    public Slider settingslider;
    public RawImage hexcolorpreview;
    public Toggle vsync;
    public Toggle fullscreen;
    public Toggle brightness_boost;
    public Toggle disable_heart_sfx;

    // Start is called before the first frame update
    void Start()
    {
        // The saved value is applied as it is, as type 8 applies it. The slider assignment near the
        // end of Start multiplies it by 10 again.
        globalvars.sensitivity = PlayerPrefs.GetFloat("sens", 1f);

        // Setting up the preview

        hexcolorpreview.color = utils.HexToRGBVector3(PlayerPrefs.GetString("cursorcolor", "#FFFFFF"));

        // onEndEdit fires when editing finishes, so the color is checked once per edit rather than
        // on each keystroke.
        hexcolor.onEndEdit.AddListener(OnEndEdit);

        // setting options

        if (PlayerPrefs.GetInt("qualitytype") == 2)
        {
            // qualitytype 2 is the value quality_low saves. Any other value, including the 0
            // default for a missing key, leaves the tagged objects as they are.
            objectenum(false);
        }

        // Missing keys default to on for brightness_boost and vsync, and to off for fullscreen and
        // heart_sfx.
        if (PlayerPrefs.GetInt("brightness_boost", 1) == 1)
        {
            brightness_boost.isOn = true;
        } else
        {
            brightness_boost.isOn = false;
        }

        if (PlayerPrefs.GetInt("vsync", 1) == 1)
        {
            vsync.isOn = true;
            QualitySettings.vSyncCount = 1;
        } else
        {
            vsync.isOn = false;
            QualitySettings.vSyncCount = 0;
        }

        // Fullscreen uses the monitor's current resolution, while windowed mode is fixed at
        // 1280x720.
        if (PlayerPrefs.GetInt("fullscreen", 0) == 1)
        {
            fullscreen.isOn = true;
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            fullscreen.isOn = false;
            Screen.SetResolution(1280, 720, false);
        }

        // heart_sfx 1 means the heartbeat is turned off. statsupdater reads the same key.
        if (PlayerPrefs.GetInt("heart_sfx") == 1)
        {
            disable_heart_sfx.isOn = true;
        } else
        {
            disable_heart_sfx.isOn = false;
        }

        

        // When volume is other than 1, the label shows it as a percent, so 0.5 gives "50% volume".
        // At exactly 1 the label is built from the slider's value before that slider is set
        // further down.
        if (globalvars.volume != 1f)
        {
            volumetxt.text = (globalvars.volume * 100).ToString() + "% volume";
        } else
        {
            volumetxt.text = (volumeslider.value * 10).ToString() + "% volume";
        }

        // Each listener ignores the event argument, and onqualitychanged reads the control's state
        // itself.
        vsync.onValueChanged.AddListener((a) =>
        {
            onqualitychanged(3);
        });
        fullscreen.onValueChanged.AddListener((a) =>
        {
            onqualitychanged(4);
        });
        quality_high.onClick.AddListener(() =>
        {
            onqualitychanged(1);
        });
        quality_low.onClick.AddListener(() =>
        {
            onqualitychanged(2);
        });
        brightness_boost.onValueChanged.AddListener((a) =>
        {
            onqualitychanged(5);
        });
        disable_heart_sfx.onValueChanged.AddListener((a) =>
        {
            onqualitychanged(6);
        });
        volumeslider.onValueChanged.AddListener((a) =>
        {
            onqualitychanged(7);
        });
        settingslider.onValueChanged.AddListener((a) =>
        {
            onqualitychanged(8);
        });

        // The slider holds ten times the stored volume, so 0.5 becomes 5. If that changes the
        // slider, type 7 runs and saves 0.5 back, relabelling it as "50% volume".
        volumeslider.value = (float)globalvars.volume * 10;

        // The label is first built from the slider's current value, divided by 10 and shown with
        // two decimals.
        string sensitivity = (settingslider.value / 10).ToString("N2");
        sensititytxt.text = sensitivity + " sensitivity";
        // For example, 1 becomes 10. If that changes the value, type 8 runs, reads it back as
        // 1.00, rewrites the label and saves "sens".
        settingslider.value = globalvars.sensitivity * 10;

        Debug.Log(globalvars.sensitivity * 100f);
    }

    /// <summary>
    /// Input is tried as typed, then with '#' prepended, and saved in the form that passed. If both
    /// fail, nothing is saved and only the failure message is shown.
    /// </summary>
    private void OnEndEdit(string value)
    {
        if (utils.isvalidhex(value))
        {
            applymsg.text = "applied successfully";
            

            PlayerPrefs.SetString("cursorcolor", value);
            // Both success paths and the failure path flash applymsg through utils.fadeinandout
            // with the same arguments.
            StartCoroutine(utils.fadeinandout(applymsg.gameObject, 1f, 0));

            hexcolorpreview.color = utils.HexToRGBVector3(value);
        } else
        {
            if (utils.isvalidhex("#" + value))
            {
                applymsg.text = "applied successfully";
                

                PlayerPrefs.SetString("cursorcolor", "#" + value);
                StartCoroutine(utils.fadeinandout(applymsg.gameObject, 1f, 0));

                hexcolorpreview.color = utils.HexToRGBVector3("#" + value);
            } else
            {
                applymsg.text = "failed to apply";
                StartCoroutine(utils.fadeinandout(applymsg.gameObject, 1f, 0));
            }
        }
    }

    /// <summary>
    /// Type numbers match the listeners in Start: 1 high and 2 low quality, 3 vsync, 4 fullscreen,
    /// 5 brightness boost, 6 heart sound, 7 volume and 8 sensitivity. A number outside 1 to 8 does
    /// nothing.
    /// </summary>
    void onqualitychanged(int type)
    {
        if (type == 1)
        {
            // Types 1 and 2 are saved as the qualitytype value itself, and Start tests that value
            // for 2.
            PlayerPrefs.SetInt("qualitytype", type);
            objectenum(true);
        }
        if (type == 2)
        {
            PlayerPrefs.SetInt("qualitytype", type);
            objectenum(false);
        }
        if (type == 3)
        {
            if (vsync.isOn)
            {
                PlayerPrefs.SetInt("vsync", 1);
                QualitySettings.vSyncCount = 1;
            } else
            {
                PlayerPrefs.SetInt("vsync", 0);
                QualitySettings.vSyncCount = 0;
            }
        }
        if (type == 4)
        {
            if (fullscreen.isOn)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);

                PlayerPrefs.SetInt("fullscreen", 1);
            } else
            {
                Screen.SetResolution(1280, 720, false);
                PlayerPrefs.SetInt("fullscreen", 0);
            }
        }
        if (type == 5)
        {
            if (brightness_boost.isOn)
            {
                PlayerPrefs.SetInt("brightness_boost", 1);
            } else
            {
                PlayerPrefs.SetInt("brightness_boost", 0);
            }
        }
        if (type == 6)
        {
            if (disable_heart_sfx.isOn)
            {
                PlayerPrefs.SetInt("heart_sfx", 1);
            }
            else
            {
                PlayerPrefs.SetInt("heart_sfx", 0);
            }
        }
        if (type == 7)
        {
            volumetxt.text = (volumeslider.value * 10).ToString() + "% volume";


            // The stored volume is the slider value divided by 10, so a slider at 7 saves 0.7 and
            // shows "70% volume".
            PlayerPrefs.SetFloat("volume", volumeslider.value / 10);
            globalvars.volume = volumeslider.value / 10;
        }
        if (type == 8)
        {
            string sensitivity = (settingslider.value / 10).ToString("N2");
            sensititytxt.text = sensitivity + " sensitivity";

            // A slider at 15 gives a sensitivity of 1.5, labelled "1.50".
            globalvars.sensitivity = (settingslider.value / 10);

            PlayerPrefs.SetFloat("sens", globalvars.sensitivity);

            Debug.Log(globalvars.sensitivity);
        }
    }

    void Update()
    {
        GamePadState state = GamePad.GetState(PlayerIndex.One);

        if (state.IsConnected)
        {
            if (state.Buttons.Back == ButtonState.Pressed)
            {
                // Deactivating this object stops its own Update, and clearing the static flag lets
                // uicontrollerbrowse read the pad again.
                this.gameObject.SetActive(false);
                uicontrollerbrowse.disabled = false;
            }
        }
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so objects hidden earlier can
    /// be found and shown again. Every object tagged highquality is set to enable.
    /// </summary>
    public static void objectenum(bool enable)
    {
        foreach (GameObject o in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (o.CompareTag("highquality"))
            {
                o.SetActive(enable);
            }
        }
    }
}
