using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class keybindmanager : MonoBehaviour
{
    public GameObject ui;
    public int type;
    private Text keybindbuttontext;
    private Button keybindbutton;
    public Button savekeybinds;
    public Button resetkeybinds;
    private float ctime;
    private Coroutine capture;

    void Start()
    {
        if (resetkeybinds != null)
        {
            resetkeybinds.onClick.AddListener(() =>
            {
                resetkeybindsv();
            });
        }
        keybindbutton = GetComponent<Button>();
        keybindbuttontext = GetComponentInChildren<Text>();
        // Index type selects which globalvars.keybinds slot this button shows and rebinds.
        keybindbuttontext.text = Enum.GetName(typeof(KeyCode), globalvars.keybinds[type]);
        keybindbutton.onClick.AddListener(() =>
        {
            selectkeybind();
        });
        if (savekeybinds != null)
        {
            savekeybinds.onClick.AddListener(() =>
            {
                savekeybindsclicked();
            });
        }
    }

    void Update()
    {
        // Relabel every 0.2 s so this button also shows changes made by other buttons, such as a
        // reset from a sibling; not while its own capture shows its prompt.
        ctime += Time.deltaTime;
        if (ctime > 0.2 && capture == null)
        {
            keybindbuttontext.text = Enum.GetName(typeof(KeyCode), globalvars.keybinds[type]);
            ctime = 0f;
        }
        // Escape closes the panel only while no rebind capture is running.
        if (!globalvars.selectingakeybind && Input.GetKeyDown(KeyCode.Escape))
        {
            if (ui != null)
            {
                ui.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Restores the defaults and saves them at once, not waiting for the save button.
    /// </summary>
    void resetkeybindsv()
    {
        globalvars.keybinds = globalvars.defkeybinds;
        keybindbuttontext.text = Enum.GetName(typeof(KeyCode), globalvars.keybinds[type]);
        savekeybindsclicked();
    }

    /// <summary>
    /// The global flag allows one capture at a time across all keybind buttons; a second click
    /// anywhere is ignored until a key is taken or the capturing button is disabled.
    /// </summary>
    void selectkeybind()
    {
        if (globalvars.selectingakeybind)
            return;
        globalvars.selectingakeybind = true;
        keybindbuttontext.text = "select a keybind (esc to cancel)";
        capture = StartCoroutine(keybinder());
    }

    /// <summary>
    /// A capture still running when the button is disabled (its panel closed, say by Esc) ends
    /// here, and the flag is cleared so the next click starts one again.
    /// </summary>
    void OnDisable()
    {
        if (capture != null)
        {
            StopCoroutine(capture);
            capture = null;
            globalvars.selectingakeybind = false;
        }
    }

    void savekeybindsclicked()
    {
        savefilemanager.savepreferences();
    }

    /// <summary>
    /// Polls every KeyCode each frame until one goes down. The first match in enum order is stored
    /// as its int value, and the flag is cleared so other buttons work again.
    /// </summary>
    IEnumerator keybinder()
    {
        bool waiting = true;
        while (waiting)
        {
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(key))
                {
                    keybindbuttontext.text = key.ToString();
                    globalvars.keybinds[type] = (int)key;
                    globalvars.selectingakeybind = false;
                    capture = null;
                    waiting = false;
                    yield break;
                }
            }
            yield return null;
        }
    }
}
