/*
 * End-of-match screen for the bot free-for-all mode. Start freezes play (timeScale 0, no moving,
 * shooting or pausing) and sends globalvars.ffascore to the PlayFab statistic
 * "bot_ffa_highest_score" unless anticheat.ischeating reports a cheat flag. It then shows kills
 * and experience and adds this match's experience to the encrypted running total in PlayerPrefs.
 * The return button starts fadein, which restores timeScale, fades rw, resets the globals and
 * loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
public class ffaendgameui_script : MonoBehaviour //what is usually shown when player loses
{
    public Text exp_txt;
    public Text enemies_killed;
    public Text exp_earned;
    public Button return_to_lobby;
    public GameObject cursor;
    public RawImage rw;
    bool iscontrollercon;
    /// <summary>
    /// Experience factor applied when a pad was connected at Start. For example, 100 exp becomes
    /// Math.Round(140.0) = 140.
    /// </summary>
    float controllermultiplier = 1.4f;

    // Start is called before the first frame update
    void Start()
    {
        // Read once, so the label and the saved total use the same mode even if the pad is
        // unplugged later.
        iscontrollercon = GamePad.GetState(PlayerIndex.One).IsConnected;
        globalvars.canmove = false;
        globalvars.canshoot = false;
        globalvars.cantpause = true;
        Time.timeScale = 0;
        this.cursor.SetActive(false);
        if (!GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            Cursor.visible = true;
        }
        Cursor.lockState = CursorLockMode.None;
        // Exceptions thrown while building or sending the request are swallowed, so the screen
        // still shows and saves exp. PlayFab's asynchronous failures arrive in onerror instead.
        try
        {
            var request = new UpdatePlayerStatisticsRequest
            {
                Statistics = new List<StatisticUpdate>
                    {
                        new StatisticUpdate {StatisticName="bot_ffa_highest_score", Value = globalvars.ffascore}
                    }
            };
            if (anticheat.ischeating() == false)
            {
                PlayFabClientAPI.UpdatePlayerStatistics(request, onleaderboard_update, onerror);
            }

        }
        catch (System.Exception)
        { }
        enemies_killed.text = globalvars.mp_enemieskilled.ToString();
        if (iscontrollercon)
        {
            exp_txt.text = globalvars.mp_exp.ToString() + " * controller bonus";
        }
        else
        {
            exp_txt.text = globalvars.mp_exp.ToString();
        }
        
        // With no stored total yet, the plain mp_exp value is encrypted and saved as the total.
        if(PlayerPrefs.GetString("mp_exp", "") == "")
        {
            PlayerPrefs.SetString("mp_exp", Encryption.EncryptString(globalvars.mp_exp.ToString(), globalvars.key));
        }
        else
        {
            int currentexp;
            // If the decrypted text is not an int, TryParse leaves currentexp at 0, so the total
            // restarts from this match's exp.
            int.TryParse(Encryption.DecryptString(PlayerPrefs.GetString("mp_exp"), globalvars.key), out currentexp);
            if (iscontrollercon)
            {
                currentexp = currentexp + (int)System.Math.Round(globalvars.mp_exp * controllermultiplier);
            }
            else
            {
                currentexp = currentexp + globalvars.mp_exp;
            }

            // Unlocks bestrank once the new total exceeds 60000 times mp_stats.multiplier; the
            // bestrank(1) check keeps it from being set again.
            if(currentexp > (60000 * mp_stats.multiplier) && settingsachivmentloader.bestrank(1) == false)
            {
                settingsachivmentloader.bestrank(2);
            }

            PlayerPrefs.SetString("mp_exp", Encryption.EncryptString(currentexp.ToString(), globalvars.key));
        }


        return_to_lobby.onClick.AddListener(() => {
            onclickevent(1);
        });
    }

    #region onerror
    private void onerror(PlayFabError result)
    {
        Debug.Log(result.GenerateErrorReport().ToString());
    }
    #endregion
    #region update_player_statistics
    private void onleaderboard_update(UpdatePlayerStatisticsResult result)
    {
        Debug.Log(result.ToJson().ToString());
    }
    #endregion


    private void FixedUpdate()
    {
        if (!GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            Cursor.visible = true;
        }
        else
        {
            Cursor.visible = false;
        }
    }

    /// <summary>
    /// Only code 1, the return-to-lobby button, has an action.
    /// </summary>
    void onclickevent(int e)
    {
        switch(e)
        {
            case 1:
                StartCoroutine(fadein());
                break;
        }
    }

    IEnumerator fadein()
    {
        GetComponentInChildren<RawImage>().gameObject.SetActive(false);
        globalvars.botdiff = 0;
        // timeScale is restored before the fade, because Start set it to 0.
        Time.timeScale = 1f;
        if(rw != null)
        {
            yield return utils.FadeIn(rw, 1f);
        }
        // Globals are reset only after the fade has finished, right before the lobby scene loads.
        globalvars.resetvars();
        SceneManager.LoadScene(1);
    }
}
