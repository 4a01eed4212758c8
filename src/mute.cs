/*
 * Runs persistent startup and background work for the whole game. Awake keeps the dontdestroy
 * object across scene loads and applies saved vsync, fullscreen and volume prefs. Start creates
 * the map folders, writes the guide files, loads the encrypted play time, checks a remote version
 * list and creates the Discord client. Each Update counts minutes of play into an encrypted pref,
 * pumps Discord callbacks and watches typed input for cheat words, and LateUpdate pushes a
 * presence activity built by discord_string. An exception from Discord clears canruncallbacks,
 * which stops later presence updates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Discord;
using System.Net;
using static UnityEngine.Input;
using System;
using System.IO;

public class mute : MonoBehaviour
{
    long discord_app_id = 0;
    string largeimage = "logo";
    string largetext = "Home Invasion Remastered";
    /// <summary>
    /// Cleared by an exception from RunCallbacks or UpdateDiscordStatus and never set back, so
    /// presence stays off for the rest of the session.
    /// </summary>
    bool canruncallbacks = true;

    private float timer = 0;
    /// <summary>
    /// Whole minutes played across sessions, loaded from the encrypted totaltime pref in Start.
    /// </summary>
    long timeplayedfor = 0;
    /// <summary>
    /// Unix milliseconds taken at the end of Start and sent as the activity's start timestamp.
    /// </summary>
    long time;
    public Discord.Discord discord;
    // i dont know why i named this variable this
    public GameObject dontdestroy;
    public AudioSource ad;
    AudioSource music;
    /// <summary>
    /// The last four inputString chunks, oldest first; a cheat word is matched anywhere in their
    /// concatenation.
    /// </summary>
    string[] buffer = new string[4];
    private void Awake()
    { //keeps the GameObject stuff from disappearing cause you know when you change the scene the gameobject that has this script will disappear as well
        DontDestroyOnLoad(dontdestroy);
        // Defaults to 1 when no vsync pref exists.
        QualitySettings.vSyncCount = PlayerPrefs.GetInt("vsync", 1);
        Application.targetFrameRate = 200;
        if(!PlayerPrefs.HasKey("fullscreen"))
        {
            PlayerPrefs.SetInt("fullscreen", 1);
        }
        // 1 uses the monitor's current resolution in fullscreen and 0 uses a 1280x720 window; any
        // other stored value leaves the resolution unchanged.
        if (PlayerPrefs.GetInt("fullscreen", 1) == 1)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else if (PlayerPrefs.GetInt("fullscreen", 1) == 0)
        {
            Screen.SetResolution(1280, 720, false);
        }
        // -1 marks a missing pref, since GetFloat returns the given default when the key is
        // absent.
        if(PlayerPrefs.GetFloat("volume", -1) == -1)
        {
            PlayerPrefs.SetFloat("volume", 1);
            globalvars.volume = 1.0;
        }
        else
        {
            globalvars.volume = PlayerPrefs.GetFloat("volume", -1);
        }
    }
    void Start()
    { // makes the docs (if it dosent exist yet of course not if it exists no point in making it again that would be redudent)
        if(!Directory.Exists(globalvars.customlevelpath))
        {
            Directory.CreateDirectory(globalvars.customlevelpath);
        }
        if (!Directory.Exists(globalvars.editorcustomlevelpath))
        {
            Directory.CreateDirectory(globalvars.editorcustomlevelpath);
        }
        if (!File.Exists(Application.persistentDataPath + "/leveleditorguide.txt"))
        {
            File.WriteAllLines(Application.persistentDataPath + "/leveleditorguide.txt", globaldata.editortutorial);
        }
        if (!File.Exists(Application.persistentDataPath + "/profilenotez.txt"))
        {
            File.WriteAllLines(Application.persistentDataPath + "/profilenotez.txt", globaldata.note);
        }
        // A decryption exception counts the same as no saved value, so the count starts at 0; text
        // that fails to parse also gives 0, because TryParse writes 0 on failure.
        string savedtime = "";
        try
        {
            savedtime = Encryption.DecryptString(PlayerPrefs.GetString("totaltime", ""), globalvars.key);
        }
        catch (Exception)
        {
            savedtime = "";
        }
        if (savedtime == "")
        {
            timeplayedfor = 0;
        }
        else
        {
            long.TryParse(savedtime, out timeplayedfor);
        }
        // Marks the build outdated only when the downloaded list lacks Application.version and the
        // version text has no "alpha"; any network error counts as up to date. The match is a
        // substring search, so "1.0" counts as found in a list holding "1.0.1".
        try
        {
            // DownloadString blocks, so Start does not finish until the request returns or fails.
            using (WebClient wc = new WebClient())
            {
                if (!wc.DownloadString("https://raw.githubusercontent.com/obtatra/Versions/main/hir.txt").Contains(Application.version))
                {
                    if (Application.version.ToLower().Contains("alpha"))
                    {
                        globalvars.outdated = false;
                    }
                    else
                    {
                        globalvars.outdated = true;
                    }
                }
            }
        }
        catch
        {
            globalvars.outdated = false;
        }
        // NoRequireDiscord is passed so the client can be created without Discord having to run.
        discord = new Discord.Discord(discord_app_id, (ulong)Discord.CreateFlags.NoRequireDiscord);
        time = DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }
    private void LateUpdate()
    {
        UpdateDiscordStatus();
    }
    void Update()
    {
        // Counts whole minutes. The part of timer past 60 is dropped, for example 59.99 + 0.02
        // resets to 0, so each step is a little over a minute. deltaTime is scaled, so the count
        // stops while timeScale is 0.
        if (timer >= 60)
        {
            timeplayedfor++;
            // Written after each counted minute with the shared globalvars.key that Start decrypts
            // with.
            PlayerPrefs.SetString("totaltime", Encryption.EncryptString(timeplayedfor.ToString(), globalvars.key));
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
        try
        {
            // Called every frame even after canruncallbacks is cleared; a failure here only clears
            // the flag.
            discord.RunCallbacks();
        }
        catch
        {
            canruncallbacks = false;
        }
        // inputString holds this frame's typed characters, so an entry may be empty or hold
        // several letters. The buffer shifts left and the newest entry goes last; typing g, o, d
        // over three frames makes "god" in the joined text.
        if(anyKeyDown)
        {
            for (int i = 0; i < buffer.Length - 1; i++)
            {
                buffer[i] = buffer[i + 1];
            }
            buffer[buffer.Length - 1] = inputString;

            string fillTotext = string.Concat(buffer);
            if (fillTotext.ToLower().Contains("god"))
            {
                // Cleared after a match so the same letters don't toggle the cheat again on the
                // next key; god is checked before fast and ammo, so one key press toggles at most
                // one cheat.
                buffer = new string[4];
                if (globalvars.god)
                {
                    globalvars.god = false;
                }
                else
                {
                    globalvars.god = true;
                }
            }
            else if (fillTotext.ToLower().Contains("fast"))
            {
                buffer = new string[4];
                if (globalvars.issonicc)
                {
                    globalvars.issonicc = false;
                }
                else
                {
                    globalvars.issonicc = true;
                }
            }
            else if (fillTotext.ToLower().Contains("ammo"))
            {
                buffer = new string[4];
                if (globalvars.noreload)
                {
                    globalvars.noreload = false;
                }
                else
                {
                    globalvars.noreload = true;
                }
            }
        }
    }
    /// <summary>
    /// Type 1 gives the details line and type 2 the state line; a non-empty globalvars value
    /// overrides the text chosen here, and any other type returns an empty string.
    /// </summary>
    string discord_string(int type)
    {
        if (type == 1 && globalvars.discord_details == "")
        {
            return "Playing Home Invasion Remastered";
        }
        else if(type == 1)
        {
            return globalvars.discord_details;
        }
        else if (type == 2)
        {
            if (globalvars.discord_status == "")
            {

                // With no custom status, the state comes from the active scene's build index;
                // scenes 10 and 11 add the map name when createdmapname has text, and unlisted
                // indices give an empty state.
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    return "On loading screen";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    return "In menu";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 2)
                {
                    return "Playing Story mode";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 3)
                {
                    return "Watching the good ending cutscene";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 4)
                {
                    return "Watching the bad ending cutscene";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 5)
                {
                    return "Playing Endless mode";
                }
                else if (SceneManager.GetActiveScene().buildIndex == scenes.MP_LOBBY)
                {
                    return "Playing FFA on LAN";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 7)
                {
                    return "Playing FFA with bots";
                }
                else if (SceneManager.GetActiveScene().buildIndex == scenes.TUTORIAL_ROOM)
                {
                    return "Playing the Tutorial";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 9)
                {
                    return "Playing - .... . / . -. -.. .. -. --.";
                }
                else if (SceneManager.GetActiveScene().buildIndex == 10)
                {
                    if (string.IsNullOrEmpty(globalvars.createdmapname))
                    {
                        return "Creating an custom map";
                    }
                    else
                    {
                        return ("Creating " + globalvars.createdmapname);
                    }
                }
                else if (SceneManager.GetActiveScene().buildIndex == 11)
                {
                    if (string.IsNullOrEmpty(globalvars.createdmapname))
                    {
                        return "Playing an custom map";
                    }
                    else
                    {
                        return ("Playing " + globalvars.createdmapname);
                    }
                }
                else if (SceneManager.GetActiveScene().buildIndex == 15)
                {
                    return "Playing an map from the GOLDEN EDITION";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return globalvars.discord_status;
            }
        }
        else
        {
            return "";
        }
    }

    void UpdateDiscordStatus()
    { // discord thingfs
        // Skipped for good once any Discord call has thrown.
        if (!canruncallbacks)
        {
            return;
        }
        try
        {
            var activityManager = discord.GetActivityManager();
            // Rebuilt every frame from discord_string, so status and scene changes show on the
            // next LateUpdate.
            var activity = new Discord.Activity
            {
                Details = discord_string(1),

                State = discord_string(2),
                Assets =
                {
                    LargeImage = largeimage,

                    LargeText = largetext
                },
                Timestamps = { Start = time }

            };

            // A failure result is only logged with a UTC time; unlike a thrown exception it
            // doesn't clear canruncallbacks.
            activityManager.UpdateActivity(activity, (res) =>
            {
                if (res != Discord.Result.Ok)
                {
                    Debug.Log($"{DateTime.UtcNow}: " + res);
                    return;
                }
            });
        }
        catch
        {
            canruncallbacks = false;
        }
    }

    void OnApplicationQuit()
    { // because discord
        discord.Dispose();
    }
}
