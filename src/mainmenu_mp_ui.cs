/*
 * Closes the multiplayer menu panel from the hide button, the pad's Back button or the keyboard
 * back key, and loads the multiplayer lobby scene when asked. All three close paths go through
 * clickevents(1), which hides the panel and sets uicontrollerbrowse.disabled back to false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using XInputDotNetPure;
using UnityEngine.SceneManagement;
using System.Net.Sockets;
using Newtonsoft.Json;

public class mainmenu_mp_ui : MonoBehaviour
{
    bool is_mp_developed = false;
    public GameObject ui;
    public Toggle lan;
    public Button host;
    public Button join;
    public Button hideui;

    private bool validating;
    private float timer1;

    void Start()
    {
        hideui.onClick.AddListener(delegate
        {
            clickevents(1);
        });
    }
    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            // Back closes the panel as the hide button does, giving the pad back to the menu.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                clickevents(1);
            }
        }
        else
        {
            // Keyboard uses GetKeyDown, so a held key closes only once; the stored binding is cast
            // straight to KeyCode.
            if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.BACK]))
            {
                clickevents(1);
            }
        }
    }
    public void clickevents(int e)
    {
        switch (e)
        {
            case 1:
                uicontrollerbrowse.disabled = false;
                ui.SetActive(false);
                break;
            // Start wires only case 1; case 2 loads the lobby scene with either LAN toggle state,
            // and does nothing while validating is set.
            case 2:
                if (!validating)
                {
                    if (lan.isOn)
                    {
                        SceneManager.LoadScene(scenes.MP_LOBBY);
                    }
                    else
                    {
                        SceneManager.LoadScene(scenes.MP_LOBBY);
                    }
                }
                break;
        }
    }
}
