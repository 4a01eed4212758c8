/*
 * Logs into PlayFab when the component starts, and sends or reads two leaderboard statistics. The
 * login uses the device's unique identifier as a custom id with account creation on. It copies the
 * profile's display name into globalvars.username, which leaderboards_ui checks to decide whether
 * to show its name form. sendleaderboard and getleaderboard map the same type codes to statistic
 * names and share one error callback that only logs.
 */
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class playfabmanager : MonoBehaviour
{
    private void Start()
    {
        Login();
    }

    void Login()
    {
        // CreateAccount makes the first login from a device create its account. GetPlayerProfile
        // asks for the profile, so the display name comes back with the login result.
        var request = new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true, InfoRequestParameters = new GetPlayerCombinedInfoRequestParams { GetPlayerProfile = true } };
        PlayFabClientAPI.LoginWithCustomID(request, onsuccess, onerror);
    }

    void onsuccess(LoginResult result)
    {
        Debug.Log("logged in: " + result.PlayFabId);
        // The name is updated only when a profile comes back. Its DisplayName can still be empty
        // for an account that never set one.
        if (!(result.InfoResultPayload.PlayerProfile == null))
        {
            globalvars.username = result.InfoResultPayload.PlayerProfile.DisplayName;
        }
    }

    void onerror(PlayFabError result)
    {
        Debug.Log(result.GenerateErrorReport());
    }

    public void sendleaderboard(int score, int leaderboardtype)
    {
        string type;
        // 0 and 1 are the only codes with a statistic name; any other value returns before a
        // request is sent.
        switch (leaderboardtype)
        {
            case 0:
                {
                    type = "bot_ffa_highest_score";
                    break;
                }
            case 1:
                {
                    type = "endless_mode_totalkill";
                    break;
                }
            default:
                {
                    return;
                }
        }
        var request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
                new StatisticUpdate { StatisticName = type, Value = score }
            }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(request, onleaderboard_update, onerror);
    }

    void onleaderboard_update(UpdatePlayerStatisticsResult result)
    {
        Debug.Log(result.ToJson());
    }

    /// <summary>
    /// Leaderboard entries are only written to the log; nothing on screen changes.
    /// </summary>
    void onleaderboardget(GetLeaderboardResult result)
    {
        foreach (PlayerLeaderboardEntry item in result.Leaderboard)
        {
            Debug.Log(item.Position + " " + item.DisplayName + " " + item.StatValue);
        }
    }

    public void getleaderboard(int leaderboardtype)
    {
        string type;
        switch (leaderboardtype)
        {
            case 0:
                {
                    type = "bot_ffa_highest_score";
                    break;
                }
            case 1:
                {
                    type = "endless_mode_totalkill";
                    break;
                }
            default:
                {
                    return;
                }
        }
        // Asks for the top ten entries, starting from the first position.
        var request = new GetLeaderboardRequest
        {
            StatisticName = type,
            StartPosition = 0,
            MaxResultsCount = 10
        };
        PlayFabClientAPI.GetLeaderboard(request, onleaderboardget, onerror);
    }
}
