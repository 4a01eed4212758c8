/*
 * Fetches the top seven entries of one PlayFab leaderboard, chosen by type. It does this on Start
 * and again every time the object is enabled, then writes one formatted line per entry into the
 * leaderboard_data Text slots in rank order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class leaderboard_loader : MonoBehaviour
{
    public Text[] leaderboard_data;
    public int type; // 0 - bot ffa, 1 - endless mode
    private int index;
    List<string> leaderboardtxt = new List<string>();

    // Start is called before the first frame update
    void Start()
    {
        getleaderboard(type);
    }

    private void OnEnable()
    {
        getleaderboard(type);
    }

    private void onleaderboardget(GetLeaderboardResult result)
    {
        index = 0;
        foreach (PlayFab.ClientModels.PlayerLeaderboardEntry entry in result.Leaderboard)
        {
            // Position is zero-based, so the leader shows as 1. Each line holds the display name,
            // a value made from the first five characters of the PlayFab id through
            // Encryption.XorEncryptDecrypt, and the score.
            leaderboardtxt.Add((entry.Position + 1).ToString()+" : "+ entry.DisplayName + " (" + Encryption.XorEncryptDecrypt(entry.PlayFabId.Substring(0, 5), entry.DisplayName) + ") : " + entry.StatValue.ToString());
            Debug.Log((entry.Position + 1).ToString() + " : " + entry.DisplayName + " (" + Encryption.XorEncryptDecrypt(entry.PlayFabId.Substring(0, 5), entry.DisplayName) + ") : " + entry.StatValue.ToString());
        }
        // Slots fill from index 0, so leaderboard_data needs as many entries as results (up to 7).
        // Slots beyond the result count keep their old text.
        foreach(string item in leaderboardtxt.ToArray())
        {
            leaderboard_data[index].text = item.ToString();
            index++;
        }
        // Cleared so the next fetch does not append to this fetch's lines.
        leaderboardtxt.Clear();
    }

    public void getleaderboard(int leaderboardtype)
    {
        string leaderboard = "";
        switch (leaderboardtype)
        {
            case 0:
                leaderboard = "bot_ffa_highest_score";
                break;
            case 1:
                leaderboard = "endless_mode_totalkill";
                break;
            // Any other type value sends no request at all.
            default:
                return;
        }
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest()
        {
            StatisticName = leaderboard,
            StartPosition = 0,
            MaxResultsCount = 7
        }, onleaderboardget, onerror);
    }
    private void onerror(PlayFabError result)
    {
        Debug.Log(result.GenerateErrorReport().ToString());
    }
}
