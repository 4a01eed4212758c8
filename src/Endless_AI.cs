/*
 * Runs an endless-mode zombie once the endless-mode tutorial has been shown. Update marks the
 * player detected within aidistance, chases while in range and otherwise wanders nodes. After the
 * player has spent 2 seconds on stairs or in the shop zone, the zombie gives up the chase.
 * Collision handlers apply bullet damage and instant katana kills, destroying the object and
 * granting mana and the saved kill count. OnDestroy then lowers globalvars.zombiesleft and clears
 * the static movement.nearenemy flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using NavMeshPlus;

using PlayFab;
using PlayFab.ClientModels;
using XInputDotNetPure;
using Newtonsoft.Json;
using Discord;

/// <summary>
/// Endless-mode zombie. It wanders random nodes until the player comes within aidistance, then
/// chases. It is destroyed after enough bullet hits, or one katana hit.
/// </summary>
public class Endless_AI : MonoBehaviour
{
    public Transform[] nodes;
    public bool isendless = false;
    private Transform tmptransform;
    private Vector2 startpos;
    public GameObject player;
    private bool detected = false;
    /// <summary>
    /// Range for both detection and chasing. A detected zombie farther away than this keeps its
    /// current path.
    /// </summary>
    public int aidistance = 5;
    /// <summary>
    /// Each new bullet contact removes 1, so five hits kill at the default value.
    /// </summary>
    public int health = 5;
    private NavMeshAgent agent;



    /// <summary>
    /// Give-up state. Counting is armed on the first frame the player is on stairs or in the shop
    /// zone, and giveuptimer then accumulates toward 2 seconds.
    /// </summary>
    private bool counting = false;
    private float timer1 = 0;
    private float giveuptimer = 0;
    float timer4 = 2.0f;
    float ghosttimer;

    public GameObject zombieghost;
    int animint;
    public SpriteRenderer sp;
    public Texture2D idle;
    public Texture2D[] walk_down;
    public Texture2D[] walk_up;
    public Texture2D[] walk_left;
    public Texture2D[] walk_right;
    public Texture2D[] attack_down;
    public Texture2D[] attack_up;
    public Texture2D[] attack_left;
    public Texture2D[] attack_right;
    /// <summary>
    /// Last position sampled by direction(); each call moves it forward.
    /// </summary>
    private Vector3 previousPosition;
    bool nearplayer = false;
    // Start is called before the first frame update
    void Start()
    {
        previousPosition = transform.position;
        startpos = transform.position;
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
    }

    /// <summary>
    /// Runs on each frame a contact lasts. A bullet still touching after its first frame is
    /// destroyed here. A katana sets health to -1 here without destroying; OnCollisionEnter2D
    /// handles the kill.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            nearplayer = true;
        }
        if (collision.collider.CompareTag("enemy"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), collision.collider, true);
        }
        if (collision.collider.CompareTag("bullet"))
        {
            Destroy(collision.collider.gameObject);
        }
        if (collision.collider.CompareTag("katanablade") && !globalvars.endless_mode_isinshop)
        {
            health = -1;
            movement.nearenemy = false;
        }
    }

    bool damageanimating = false;
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Player"))
        {
            nearplayer = true;
        }
        if (collision.collider.CompareTag("enemy"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), collision.collider, true);
        }
        // A hit sets detected, which stops the wandering, but the zombie still paths to the player
        // only while within aidistance.
        if (collision.collider.CompareTag("bullet"))
        {
            if (!damageanimating)
            {
                StartCoroutine(damaged_anim());
            }
            health -= 1;
            if (!detected)
            {
                detected = true;
            }
            // A bullet kill also raises globalvars.kills, which the katana path below does not.
            // OnDestroy lowers zombiesleft for both paths.
            if (health <= 0)
            {
                movement.nearenemy = false;
                globalvars.mana += 20;
                PlayerPrefs.SetInt("totalkills", PlayerPrefs.GetInt("totalkills") + 1);
                
                nearplayer = false;
                Destroy(gameObject);
                globalvars.kills++;
            }
            
        }
        // Outside the shop, a katana hit kills at once: it grants mana and the saved kill count,
        // and the zombie is destroyed.
        if (collision.collider.CompareTag("katanablade") && !globalvars.endless_mode_isinshop)
        {
            health = -1;
            globalvars.mana += 20;
            PlayerPrefs.SetInt("totalkills", PlayerPrefs.GetInt("totalkills") + 1);
            movement.nearenemy = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Reports movement since the previous call: 1 up, 2 down, 3 left, 4 right. The larger axis
    /// wins, so a move of (0.3, -0.5) returns 2, and no movement at all also returns 2.
    /// </summary>
    int direction()
    {
        Vector3 currentPosition = transform.position;
        Vector3 velocity = currentPosition - previousPosition;
        previousPosition = currentPosition;
        if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
        {
            if (velocity.x > 0)
            {
                return 4;//right
            }
            return 3;//left
        }
        if (velocity.y > 0)
        {
            return 1; //up
        }
        return 2;//down
    }

    void OnDestroy()
    {
        movement.nearenemy = false;
        // Runs on any destruction of the object, so each zombie lowers zombiesleft once, whichever
        // way it died.
        globalvars.zombiesleft--;
    }

    void Update()
    {
        // The zombie does nothing until the endless-mode tutorial has been shown.
        if (globalvars.tutorial_endless_mode_showed)
        {

            if (distancecalc() < aidistance)
            {
                detected = true;
            }

            // In the shop zone, the zombie forgets the player and picks a new random node each
            // time it is within 0.5 of its current one.
            if (globalvars.shopzone)
            {
                detected = false;
                if (agent.remainingDistance < 0.5f)
                {
                    tmptransform = nodes[UnityEngine.Random.Range(0, nodes.Length)];
                    agent.SetDestination(tmptransform.position);
                }
            }
            else
            {
                if (!detected)
                {
                    // tmptransform starts null, so the first wandering frame sets a destination
                    // before remainingDistance is read.
                    if (tmptransform == null)
                    {
                        tmptransform = nodes[UnityEngine.Random.Range(0, nodes.Length)];
                        agent.SetDestination(tmptransform.position);
                    }
                    if (agent.remainingDistance < 0.5f)
                    {
                        tmptransform = nodes[UnityEngine.Random.Range(0, nodes.Length)];
                        agent.SetDestination(tmptransform.position);
                    }
                }
                else
                {
                    if (distancecalc() < aidistance)
                    {
                        // While the player is in range, the path is cleared and rebuilt toward the
                        // player's position on each frame.
                        agent.ResetPath();
                        agent.SetDestination(player.transform.position);
                    }
                }

            }

            if (agent != null)
            {
                // rotation lock
                if (agent.transform.rotation != Quaternion.identity)
                {
                    agent.transform.rotation = Quaternion.identity;
                }

                // zombieghost stuff
                Vector3 currentVelocity = agent.velocity;
                if (currentVelocity.magnitude > 0.5f)
                {
                    if (ghosttimer < 0.2f)
                    {
                        ghosttimer += Time.deltaTime;
                    }
                    else
                    {
                        var ghost = Instantiate(zombieghost);
                        ghost.transform.position = agent.transform.position;
                        ghost.SetActive(true);
                        ghosttimer = 0f;
                    }
                }
            }



            // The first frame on stairs or in the shop only arms counting and returns, so timing
            // starts on the next frame.
            if (globalvars.onstairs || globalvars.shopzone)
            {
                if (!counting)
                {
                    counting = true;
                    return;
                }
            }

            if (globalvars.onstairs || globalvars.shopzone)
            {
                if (counting)
                {
                    // giveuptimer grows only while a flag is set and is not cleared when both turn
                    // false. Time from separate visits therefore adds up until it reaches 2
                    // seconds.
                    giveuptimer += Time.deltaTime;
                    if (giveuptimer >= 2)
                    {
                        // Zombies with isendless set go to a random node; the others walk back to
                        // where they started.
                        if (isendless)
                        {
                            detected = false;
                            int random = UnityEngine.Random.Range(0, nodes.Length);
                            agent.SetDestination(nodes[random].position);
                            counting = false;
                            giveuptimer = 0;
                        }
                        else
                        {
                            detected = false;
                            agent.SetDestination(startpos);
                            counting = false;
                            giveuptimer = 0;
                        }
                    }
                }
            }
        }
    }
    float distancecalc()
    {
        return Vector3.Distance(player.transform.position, transform.position);
    }

    /// <summary>
    /// Flashes red for 0.2 seconds, then sets plain white.
    /// </summary>
    IEnumerator damaged_anim()
    {
        damageanimating = true;
        agent.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        yield return new WaitForSeconds(0.2f);
        agent.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        damageanimating = false;
    }
}
