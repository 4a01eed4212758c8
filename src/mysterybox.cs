using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paid box costing 500 mana. It plays the opening frames, cycles item previews, awards one random
/// item, then plays the frames backwards and returns to the idle texture.
/// </summary>
public class mysterybox : MonoBehaviour
{
    public SpriteRenderer mysterybox_sp;
    /// <summary>
    /// Start maps indices 0 to 3 to Shoes, Shotgun, AR and Katana in that order. Previews and the
    /// random pick cover every entry.
    /// </summary>
    public GameObject[] itemObjects; // array of 4 item game objects
    public Texture2D[] animations; // array of texture2d of animations reversed
    public Texture2D idle;

    /// <summary>
    /// Set to 2 on each use and counted down in Update; a new use needs it at zero or below.
    /// </summary>
    float usecooldown = 0; // timer to stop glitches
    float previewtime = 0; // timer to know how many loops the animations ran

    public Text message;
    public AudioSource opening_sfx;

    bool near;
    /// <summary>
    /// True while a paid run's animation plays; a new use waits until it has ended.
    /// </summary>
    bool opening;


    // Dictionary to store the mapping of item objects to item types
    Dictionary<GameObject, globalvars.items> itemMapping;

    // Start is called before the first frame update
    void Start()
    {
        // Initialize the dictionary and associate item objects with item types
        itemMapping = new Dictionary<GameObject, globalvars.items>
        {

            { itemObjects[0], globalvars.items.Shoes },
            { itemObjects[1], globalvars.items.Shotgun },
            { itemObjects[2], globalvars.items.AR },
            { itemObjects[3], globalvars.items.Katana }
        };
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = true;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = false;
            // Clearing played lets the prompt show again on the player's next visit.
            played = false;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            near = true;
        }
    }

    // A run stopped by disabling the box no longer holds it.
    void OnDisable()
    {
        opening = false;
    }

    public IEnumerator mysteryboxanimation()
    {
        // This method plays the animation in reverse, looks like a traditional animation but in reverse
        int item_int = 0; // index item spawn in
        opening = true;

        foreach (Texture2D t in animations)
        {
            yield return new WaitForSeconds(0.1f);
            this.mysterybox_sp.sprite = Sprite.Create(t, new Rect(0.0f, 0.0f, t.width, t.height), new Vector2(0.5f, 0.5f));
        }
        this.opening_sfx.Play();
        while (previewtime < anim_time)
        {
            foreach (GameObject g in itemObjects) { g.SetActive(false); }
            // item_int wraps with modulo, so with four objects the previews show 0, 1, 2, 3, 0 and
            // so on.
            itemObjects[item_int].SetActive(true);
            item_int = (item_int + 1) % itemObjects.Length;
            // Each step adds one frame's deltaTime plus 0.2. At 60 fps that is about 0.2167 per
            // step, so the loop ends after 37 steps once previewtime passes anim_time.
            previewtime += Time.deltaTime;
            yield return new WaitForSeconds(0.2f);
            previewtime += 0.2f;
        }
        // Reset so the next use runs the full preview loop again.
        previewtime = 0;

        // The awarded item stays visible for 0.5 s before all previews hide.
        awardmysterybox();

        yield return new WaitForSeconds(0.5f);
        foreach (GameObject g in itemObjects) { g.SetActive(false); }
        // Walking the array from the end replays the frames in the opposite order, which closes
        // the box.
        for (int i = this.animations.Length - 1; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.1f);
            this.mysterybox_sp.sprite = Sprite.Create(this.animations[i], new Rect(0.0f, 0.0f, this.animations[i].width, this.animations[i].height), new Vector2(0.5f, 0.5f));
        }
        yield return new WaitForSeconds(0.2f);
        this.mysterybox_sp.sprite = Sprite.Create(this.idle, new Rect(0.0f, 0.0f, this.idle.width, this.idle.height), new Vector2(0.5f, 0.5f));
        opening = false;
    }
    float anim_time = 7.9f;

    void awardmysterybox()
    {
        // Generate a random index to select one of the item objects
        int randomIndex = Random.Range(0, itemObjects.Length);

        // Get the item type associated with the randomly selected item object
        globalvars.items randomItemType = itemMapping[itemObjects[randomIndex]];
        if (randomItemType == globalvars.items.Katana)
        {
            var currentTime = System.DateTime.Now;

            // InitState reseeds Unity's shared generator, which affects every later Random call in
            // the game.
            Random.InitState((int)currentTime.Ticks);
            // Range(0, 15) returns 0 to 14, so a picked katana is granted 1 time in 15. With four
            // objects that is about 1 in 60 per use. Otherwise nothing is awarded and no message
            // shows.
            if (Random.Range(0, 15) == 0)
            {
                if (globalvars.inventory.Contains(globalvars.items.Katana))
                {
                    foreach (GameObject g in itemObjects) { g.SetActive(false); }
                    itemObjects[randomIndex].SetActive(true);
                    StartCoroutine(utils.send_notification("WOW youre actually very lucky but you already have this gun so yea.", message));
                }
                else
                {
                    foreach (GameObject g in itemObjects) { g.SetActive(false); }
                    itemObjects[randomIndex].SetActive(true);
                    StartCoroutine(utils.send_notification("WOW youre lucky.", message));
                    globalvars.inventory.Add(globalvars.items.Katana);
                };
            }
        }
        else if (randomItemType == globalvars.items.AR)
        {
            foreach (GameObject g in itemObjects) { g.SetActive(false); }
            itemObjects[randomIndex].SetActive(true);
            if (globalvars.inventory.Contains(globalvars.items.AR))
            {
                StartCoroutine(utils.send_notification("you already have this gun.", message));
            }
            else
            {
                StartCoroutine(utils.send_notification("youve won an ar-15 congrats.", message));
                globalvars.inventory.Add(globalvars.items.AR);


            }
        }
        else if (randomItemType == globalvars.items.Shoes)
        {
            foreach (GameObject g in itemObjects) { g.SetActive(false); }
            itemObjects[randomIndex].SetActive(true);
            // Shoes are tracked through bonusspeed rather than the inventory; a value of 3 counts
            // as already owned.
            if (globalvars.bonusspeed == 3)
            {
                StartCoroutine(utils.send_notification("you already have this item or gun.", message));
            }
            else
            {
                StartCoroutine(utils.send_notification("youve won shoes congrats.", message));
                globalvars.bonusspeed = 3;

            }
        }
        else
        {
            foreach (GameObject g in itemObjects) { g.SetActive(false); }
            itemObjects[randomIndex].SetActive(true);
            // The remaining type, Shotgun under the mapping in Start, is granted once; a duplicate
            // only shows a message.
            if (globalvars.inventory.Contains(randomItemType))
            {
                StartCoroutine(utils.send_notification("you already have this item or gun.", message));
            }
            else
            {
                StartCoroutine(utils.send_notification("youve won " + randomItemType.ToString() + " congrats.", message));
                globalvars.inventory.Add(randomItemType);
            }
        }
    }
    bool played;
    void Update()
    {
        if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).IsConnected)
        {
            // played keeps the prompt to once per visit instead of once per frame.
            if (near && !played)
            {
                StartCoroutine(utils.send_notification("Press A to pay 500 mana and use this mysterybox to have a chance to get a gun or an item for cheaper.", message));
                played = true;

            }
            if (near)
            {
                // Mana is checked before 500 is taken, so this purchase never makes it negative. A
                // press while usecooldown is above zero or a run still plays is ignored.
                if (XInputDotNetPure.GamePad.GetState(XInputDotNetPure.PlayerIndex.One).Buttons.A == XInputDotNetPure.ButtonState.Pressed && globalvars.mana >= 500 && usecooldown <= 0 && !opening)
                {
                    usecooldown = 2;
                    globalvars.mana -= 500;

                    StartCoroutine(mysteryboxanimation());
                }
            }

            if (usecooldown > 0)
            {
                usecooldown -= Time.deltaTime;
                return;
            }
        }
        else
        {
            if (near && !played)
            {
                StartCoroutine(utils.send_notification("Press " + System.Enum.GetName(typeof(KeyCode), globalvars.keybinds[(int)keybind.INTERACT]) + " to pay 500 mana and use this mysterybox to have a chance to get a gun or an item for cheaper.", message));
                played = true;

            }
            if (near && Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]) && globalvars.mana >= 500 && usecooldown <= 0 && !opening)
            {
                usecooldown = 2;
                globalvars.mana -= 500;

                StartCoroutine(mysteryboxanimation());
            }
            if (usecooldown > 0)
            {
                usecooldown -= Time.deltaTime;
            }
        }
    }
}
