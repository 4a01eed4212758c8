/*
 * Menu panel that switches between the bot FFA and endless-mode leaderboard views. btns[0] and
 * btns[1] each show one board and hide the other. btns[2] closes the panel and clears
 * globalvars.mp_ui_disabled, as do Escape and the pad's Back button. With a pad, the D-pad moves a
 * highlight between btns[0] and btns[1], and A clicks the highlighted one. A then sets dpadstate,
 * which blocks all pad input until the D-pad and every key are released.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
public class leaderboard_script_ui : MonoBehaviour
{
    public GameObject botffa_leaderboard;
    public GameObject endless_leaderboard;
    public GameObject thisui;
    public Button[] btns;
    public Button report;
    /// <summary>
    /// Highlight index, clamped to 0 or 1, so the D-pad can never reach the close button btns[2].
    /// </summary>
    int index;
    int dpadstate;
    // Start is called before the first frame update
    void Start()
    {
        report.onClick.AddListener(() =>
        {
            Application.OpenURL("mailto:reports@game-studio.example");
        });
        btns[2].onClick.AddListener(() => {
            events(2);
        });
        btns[0].onClick.AddListener(() => {
            events(0);
        });
        btns[1].onClick.AddListener(() => {
            events(1);
        });
    }

    private void OnEnable()
    {
        // If A is still held when the panel opens, the latch is set so that press does not also
        // click a board.
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed)
            {
                dpadstate = 1;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed && dpadstate == 0)
            {
                btns[index].GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 0.5f);
                // The clamp keeps index at 0 or 1; from 1, another left stays at 1. D-pad moves
                // are not latched, so a held direction is re-applied every frame, and the clamp
                // keeps this from running past the ends.
                index = Mathf.Clamp(index + 1, 0, 1);
                btns[index].GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 1f);
            }
            if (GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed && dpadstate == 0)
            {
                btns[index].GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 0.5f);
                index = Mathf.Clamp(index - 1, 0, 1);
                btns[index].GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 1f);
            }
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && dpadstate == 0)
            {
                dpadstate = 1;
                // A picks the highlighted board, as a click on it would.
                btns[index].onClick.Invoke();
            }

            // The latch clears only when the D-pad and all pad keys are released.
            if (controllerutils.dpadisreleased() && !controllerutils.controlleranykeypressed())
            {
                dpadstate = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) || GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
        {

            globalvars.mp_ui_disabled = false;
            thisui.SetActive(false);
        }
    }
    /// <summary>
    /// Codes match button indices: 0 and 1 pick a board, and 2 closes the panel.
    /// </summary>
    void events(int types)
    {
        switch (types)
        {
            case 0:
                botffa_leaderboard.SetActive(true);
                endless_leaderboard.SetActive(false);
                break;
            case 1:
                botffa_leaderboard.SetActive(false);
                endless_leaderboard.SetActive(true);
                break;
            case 2:
                globalvars.mp_ui_disabled = false;
                thisui.SetActive(false);
                break;
        }
    }
}
