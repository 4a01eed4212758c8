/*
 * Handles inspecting a body. Entering its trigger shows a device-specific prompt until the body
 * has been inspected, and pressing A on the first pad or E on the keyboard while near plays
 * dialogue once. The lines depend on globalvars.suicideman; on that path the achievement goes
 * through settingsachivmentloader, with a notice in the small_message text that Start finds under
 * message. After one inspection interacted stays set, so later presses do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
public class suicidemaneasteregg : MonoBehaviour
{
    public Text dialoguetxtui;
    public GameObject[] characterfaces;
    public GameObject dialoguegameobject;
    public Text message;
    /// <summary>
    /// Found by name among the Text components on message and its children; stays null if none is
    /// named small_message, and if several match, the last one found wins.
    /// </summary>
    Text smalltext;
    bool near;
    bool interacted;
    // a little goofy detail the button stuff isnt important
    int btnstate;
    void Start()
    {
        // GetComponentsInChildren also returns a Text on message's own object, so message itself
        // can match.
        Text[] allText = message.GetComponentsInChildren<Text>();
        foreach (Text singleText in allText)
        if(singleText.name == "small_message")
        {
            smalltext = singleText;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            near = true;
            if (!interacted)
            {
                if (GamePad.GetState(PlayerIndex.One).IsConnected)
                {
                    StartCoroutine(utils.send_notification("A to inspect the body", message));
                }
                else
                {
                    StartCoroutine(utils.send_notification("E to inspect the body", message));
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }

    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            // btnstate must be 0, meaning A was released since the last handled press, because A
            // is polled as held rather than as a new press.
            if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && !interacted && near && btnstate == 0)
            {
                if (globalvars.suicideman)
                {
                    string[] dialogues = {
                        "Wait is that a dead body?",
                        "huh it must be the detective that the newspaper talked about i guess",
                        "i gotta get out of here",
                    };
                    interacted = true;
                    StartCoroutine(dialoguesystem.dialogue(dialogues, 0.2f, dialoguetxtui, characterfaces, dialoguegameobject));
                    // The result of suicideman(1) decides the unlock: when it is false,
                    // suicideman(2) is called and the achievement notice is shown.
                    if (settingsachivmentloader.suicideman(1) == false)
                    {
                        settingsachivmentloader.suicideman(2);
                        StartCoroutine(utils.send_notification("achievement unlocked\n[suicideman]", smalltext));
                    }
                }
                else
                {
                    string[] dialogues = {
                        "Weird."
                    };
                    interacted = true;
                    StartCoroutine(dialoguesystem.dialogue(dialogues, 0.2f, dialoguetxtui, characterfaces, dialoguegameobject));
                }
                // Set after any handled press, including the short "Weird." path.
                btnstate = 1;
            }
            // Cleared on release so a new press can be handled, though interacted already blocks
            // any after the first.
            if(GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Released)
            {
                btnstate = 0;
            }
        }
        else
        {
            // GetKeyDown fires once per press, so the keyboard path needs no btnstate.
            if (Input.GetKeyDown(KeyCode.E) && !interacted && near)
            {
                if (globalvars.suicideman)
                {
                    interacted = true;
                    string[] dialogues = {
                        "Wait is that a dead body?",
                        "huh it must be the detective that the newspaper talked about i guess",
                        "i gotta get out of here",
                    };
                    StartCoroutine(dialoguesystem.dialogue(dialogues, 0.2f, dialoguetxtui, characterfaces, dialoguegameobject));
                    if (settingsachivmentloader.suicideman(1) == false)
                    {
                        settingsachivmentloader.suicideman(2);
                        StartCoroutine(utils.send_notification("achievement unlocked\n[suicideman]", smalltext));
                    }
                }
                else
                {
                    string[] dialogues = {
                        "Weird."
                    };
                    interacted = true;
                    StartCoroutine(dialoguesystem.dialogue(dialogues, 0.2f, dialoguetxtui, characterfaces, dialoguegameobject));
                }
            }
        }
    }
}
