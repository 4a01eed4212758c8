/*
 * Shows the leaderboard entry controls, asking for a display name before the leaderboard can be
 * opened. When the device has no network, Start and OnEnable hide the controls and show the error
 * text. Otherwise OnEnable shows the name form or the open button depending on whether
 * globalvars.username is set. A valid name is sent to PlayFab as the title display name, and the
 * success callback stores it and switches to the open button.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class leaderboards_ui : MonoBehaviour
{
    public InputField name;
    public Button login;
    public Button openleaderboard;
    public Text err;
    public GameObject leaderboards;

    private void Start()
    {
        // Listeners are added whatever the network, so the controls work once a later show finds
        // it reachable again.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            openleaderboard.gameObject.SetActive(false);
            login.gameObject.SetActive(false);
            name.gameObject.SetActive(false);
            err.gameObject.SetActive(true);
        }
        login.onClick.AddListener(() => events(0));
        openleaderboard.onClick.AddListener(() => events(1));
    }

    /// <summary>
    /// Runs each time the panel is enabled, including once before Start, so the network and login
    /// state are checked again on every showing.
    /// </summary>
    private void OnEnable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            openleaderboard.gameObject.SetActive(false);
            login.gameObject.SetActive(false);
            name.gameObject.SetActive(false);
            err.gameObject.SetActive(true);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            openleaderboard.gameObject.SetActive(false);
            login.gameObject.SetActive(false);
            name.gameObject.SetActive(false);
            err.gameObject.SetActive(true);
            return;
        }
        // With the network back, the error goes and the login controls show again. A known name
        // means login is already done, so only the open button stays.
        err.gameObject.SetActive(false);
        if (!(globalvars.username == null || globalvars.username == ""))
        {
            openleaderboard.gameObject.SetActive(true);
            login.gameObject.SetActive(false);
            name.gameObject.SetActive(false);
        }
        else
        {
            // The open button is left untouched here and keeps whatever state it already had.
            login.gameObject.SetActive(true);
            name.gameObject.SetActive(true);
        }
    }

    private void events(int type)
    {
        switch (type)
        {
            case 0:
                {
                    // A name must be 3 to 16 characters, not blank, and must not contain admin in
                    // any letter case. For example, Admin42 and ab are both refused. A refused
                    // name returns without showing any message.
                    if (string.IsNullOrEmpty(name.text) || string.IsNullOrWhiteSpace(name.text) || name.text.Length > 16 || name.text.Length < 3 || name.text.ToLower().Contains("admin"))
                    {
                        return;
                    }
                    var request = new UpdateUserTitleDisplayNameRequest { DisplayName = name.text };
                    PlayFabClientAPI.UpdateUserTitleDisplayName(request, ondisplaynameupdate, onerror);
                    break;

                }
            case 1:
                {
                    leaderboards.SetActive(true);
                    globalvars.mp_ui_disabled = true;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    void ondisplaynameupdate(UpdateUserTitleDisplayNameResult result)
    {
        // The name the server accepted is stored, whatever the field holds by now.
        globalvars.username = result.DisplayName;
        openleaderboard.gameObject.SetActive(true);
        login.gameObject.SetActive(false);
        name.gameObject.SetActive(false);
    }

    /// <summary>
    /// Failures are only logged. The name form stays visible, so another name can be tried.
    /// </summary>
    void onerror(PlayFabError err)
    {
        Debug.Log(err.GenerateErrorReport());
    }
}
