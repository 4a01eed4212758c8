/*
 * Keeps game-wide state in static fields that scripts read and write directly: player stats, ammo,
 * inventory, wave data, key bindings, file paths and multiplayer values. resetvars returns most
 * run state to its starting values, and debug grants test resources. Awake recomputes the
 * persistentDataPath-based paths and replaces the inventory list each time an instance wakes. The
 * key constant is shared by every encrypted PlayerPrefs value.
 */
using System.Collections.Generic;
using UnityEngine;

public class globalvars : MonoBehaviour
{
    public static int kills = 0;
    public static string username;
    public static bool mp_ui_disabled = false;

    public static bool noreload = false;
    public static bool issonicc = false;
    public static string mp_tutorial_path = Application.persistentDataPath + "/multiplayer_tutorial.txt";
    public static bool skipmenuanim = false;
    public static double volume = 1.0;
    public static bool isincutscene = false;

    public static bool trueendisfin = true;

    public static bool stamina_boost = false;
    public static int endlessmodesectimer = 0;
    public static bool waituntilnobuttonspressed = false;
    public static bool waittillkeyuppause = false;
    public static bool tutorialgunpickedup = false;
    public static bool tutorialgunshoot = false;
    public static bool outdated = false;
    /// <summary>
    /// Empty means mute builds its own presence text; a non-empty value is shown as it is.
    /// </summary>
    public static string discord_details = "";
    public static string discord_status = "";
    public static string preferencesfile = Application.persistentDataPath + "/presence.HIR";
    public static string customlevelpath = Application.persistentDataPath + "/maps/";
    public static string editorcustomlevelpath = Application.persistentDataPath + "/maps/editor/";

    public static string mp_lan_ip = "";
    /// <summary>
    /// First two parts of the addresses the LAN quick join sweeps (x.y.0.0 to x.y.255.255).
    /// </summary>
    public static string mp_lan_range = "192.168";
    public static bool shopzone = false;
    public static bool ffagameend = false;
    public static int mp_exp = 0;
    public static int mp_enemieskilled = 0;
    public static bool god = false;
    public static bool reloading = false;
    public static int tempeqgun = 0;
    public static bool isgolded = true;
    public static bool develop = false;
    public static bool tutorial_endless_mode_showed = false;

    public static int newspaperspickedup = 0;
    public static bool cantpause = false;
    /// <summary>
    /// Grants five newspapers, a door key and 10000 mana; a second call adds another key, since the
    /// list allows duplicates.
    /// </summary>
    public static void debug()
    {
        newspaperspickedup = 5;
        inventory.Add(items.Doorkey);
        mana = 10000;
    }

    /// <summary>
    /// Does not restore every field: username, volume, keybinds, god, issonicc, noreload and
    /// botdiff, among others, keep their values.
    /// </summary>
    public static void resetvars()
    {
        kills = 0;
        mp_ui_disabled = false;
        createdmapname = "";
        isincutscene = false;
        
        stamina_boost = false;
        endlessmodesectimer = 0;
        tempeqgun = 0;
        mp_enemieskilled = 0;
        ffagameend = false;
        botmatchend = false;
        // Magazines refill to their initial values: 15 for the glock, 30 for the AR and 2 for the
        // shotgun, with 30 total ammo.
        glockbulletsleft = 15;
        arbulletsleft = 30;
        endless_mode_isinshop = false;
        tutorial_endless_mode_showed = false;
        mp_lan_ip = "";
        bonusspeed = 0;
        mana = 0;
        zombiesleft = 0;
        wave = 1;
        totalammo = 30;
        shopzone = false;
        selectingakeybind = false;
        dead = false;
        reloading = false;
        // Cleared rather than replaced, so existing references to the list stay valid.
        inventory.Clear();
        canmove = true;
        canshoot = false;
        onstairs = false;
        health = 100;
        stamina = 1.0f;
        suicideman = false;
        keystats = 0;
        paused = false;
        shotgunbulletsleft = 2;
        newspaperspickedup = 0;
        equipedgun = 0;
    }
    public enum items
    {
        None,
        Glock,
        Shotgun,
        AR,
        Katana,
        Doorkey,
        Shoes
    }
    public enum leaderboard_types
    {
        bot_ffa_highest_score,
        endless_mode_totalkill
    }
    private void Awake()
    {
        preferencesfile = Application.persistentDataPath + "/presence.HIR";
        customlevelpath = Application.persistentDataPath + "/maps/";
        editorcustomlevelpath = Application.persistentDataPath + "/maps/editor/";
        mp_tutorial_path = Application.persistentDataPath + "/multiplayer_tutorial.txt";
        // Replaces the list, so any items added before this instance woke are dropped.
        inventory = new List<items>();
    }
    public const int mp_port = 5005;
    /// <summary>
    /// Values are read as Unity KeyCode numbers and indexed by the keybind enum; door, for example,
    /// reads keybinds[(int)keybind.INTERACT].
    /// </summary>
    public static readonly int[] defkeybinds = { 119, 115, 97, 100, 101, 323, 304, 113, 114, 27 };
    /// <summary>
    /// Same starting values as defkeybinds but a separate array, so rebinding here leaves the
    /// defaults intact.
    /// </summary>
    public static int[] keybinds = { 119, 115, 97, 100, 101, 323, 304, 113, 114, 27 };
    public static bool selectingakeybind = false;
    public static bool isinfoshowingendless = false;
    public static bool endless_mode_isinshop = false;
    public static float sensitivity = 0.1f;
    public static int botdiff = 1;
    public static int ffascore = 0;
    public static bool isrunning = false;
    public static int totalammo = 30;
    public static int health = 100;
    public static float stamina = 1.0f;
    public static List<items> inventory = new List<items>();
    public static int equipedgun = 0;
    public static bool canshoot = false;
    public static int bonusspeed = 0;
    public static int mana = 0;
    public static int zombiesleft = 0;
    public static int wave = 1;
    public static bool wasendlesstutorialshowedthisession = false;
    public static bool onstairs = false;
    public static float doorinteracttimer = 0.5f; // so that nothing bad happens if you spam the button
    public static float uiopennclosetimer = 0.5f; // because if you spam the key it opens/closes too fast making the opennclosetimer not work
    /// <summary>
    /// Null until set; resetvars makes it an empty string, and mute's IsNullOrEmpty checks treat
    /// both as no name.
    /// </summary>
    public static string createdmapname;
    public static int shotgunbulletsleft = 2;
    public static int glockbulletsleft = 15;
    public static int arbulletsleft = 30;
    public static bool paused = false;
    public static bool botmatchend = false;
    public static int keystats = 0;
    public static bool canmove = true;
    public static bool suicideman = false;
    public static bool dead = false;
    /// <summary>
    /// The one key for every encrypted saved value: the play time (mute), and the multiplayer
    /// deaths, kills and experience. If it changes, saved values can no longer be decrypted and
    /// fall back to 0.
    /// </summary>
    public const string key = "KEY_PLACEHOLDER0";
}
