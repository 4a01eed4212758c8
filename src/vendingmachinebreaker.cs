/*
 * A vending machine that sells the player one soda while they stand in its trigger, or breaks when
 * a bullet hits it. Trigger callbacks set near, a bullet collision sets hitted and swaps the
 * sprite, and Update reads pad one if connected, otherwise the interact keybind. That input shows
 * an inspect prompt, reports bullet holes, or applies the purchase to the shared globalvars health
 * and stamina.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class vendingmachinebreaker : MonoBehaviour
{
    public Text message;
    public Sprite brokenvending;
    /// <summary>
    /// Cached in Start; the collision handler writes to it, so it needs Start to have run first.
    /// </summary>
    private SpriteRenderer spriterender;

    public AudioSource soda;

    /// <summary>
    /// Set by the single purchase, which blocks any further sale from this machine.
    /// </summary>
    private bool used;
    private bool hitted;
    private bool near;

    /// <summary>
    /// Never cleared, so the inspect prompt appears only on the first approach.
    /// </summary>
    private bool interactionmsgshowed;
    /// <summary>
    /// Whether A was held on the last frame, so a held A acts once, like a key press.
    /// </summary>
    private bool aheld;

    void Start()
    {
        spriterender = GetComponent<SpriteRenderer>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            near = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "bullet" && !hitted)
        {
            hitted = true;
            // Guarded by hitted, so the sprite swap happens once however many bullets hit.
            spriterender.sprite = brokenvending; 
        }
    }

    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected) //mando
        {
            // Last frame's A state, read before aheld is overwritten, so the tests below can spot
            // a fresh press.
            bool washeld = aheld;
            aheld = GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed;
            if (near && !interactionmsgshowed)
            {
                StartCoroutine(utils.send_notification("Press A to inspect", message));
                interactionmsgshowed = true;
            }
            else if (near)
            {
                // Only a fresh press of A counts, as GetKeyDown in the keyboard branch, so the
                // notification does not restart every frame while A stays down.
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && !washeld && hitted == true)
                {
                    StartCoroutine(utils.send_notification("It looks like it has bullet holes in it.", message));
                }
            }

            if (near)
            {
                if (GamePad.GetState(PlayerIndex.One).Buttons.A == ButtonState.Pressed && !washeld && hitted == false && used == false)
                {
                    // A purchase is refused if it would take health above 100: health 85 gives 105
                    // and is refused, while 80 reaches exactly 100 and is allowed. A refusal
                    // leaves used false, so the player can try again.
                    if((globalvars.health + 20) > 100)
                    {
                        StartCoroutine(utils.send_notification("I am not thirsty.", message));
                        return;
                    }
                    globalvars.health += 20;
                    // Either purchase sets stamina and its boost.
                    globalvars.stamina = 1.2f;
                    globalvars.stamina_boost = true;
                    used = true;
                    StartCoroutine(utils.send_notification("You have bought a soda. +20hp", message));
                    soda.Play();
                }
            }
        }
        else //teclado
        {
            if (near && !interactionmsgshowed)
            {
                // The prompt names the key bound to INTERACT by turning the stored keybind value
                // back into its KeyCode name.
                StartCoroutine(utils.send_notification("Press " + System.Enum.GetName(typeof(KeyCode), globalvars.keybinds[(int)keybind.INTERACT]) + " to inspect", message));
                interactionmsgshowed = true;
            }
            else if (near)
            {
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]) && hitted == true)
                {
                    StartCoroutine(utils.send_notification("It looks like it has bullet holes in it.", message));
                }
            }

            if (near)
            {
                // GetKeyDown fires only on the frame the key goes down, so no held-state tracking
                // is needed here.
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[(int)keybind.INTERACT]) && hitted == false && used == false)
                {
                    if ((globalvars.health + 20) > 100)
                    {
                        StartCoroutine(utils.send_notification("I am not thirsty.", message));
                        return;
                    }
                    globalvars.health += 20;
                    globalvars.stamina = 1.2f;
                    globalvars.stamina_boost = true;
                    used = true;
                    StartCoroutine(utils.send_notification("You have bought a soda. +20hp", message));
                    soda.Play();
                }
            }
        }
    }
}
