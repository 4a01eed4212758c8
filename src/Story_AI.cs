/*
 * Controls a story-mode zombie. FixedUpdate decides detection from the distance to the player.
 * Update chases while detected and runs a give-up timer when the player leaves range or is on
 * stairs. LateUpdate keeps the sprite upright and leaves a ghost trail. In scenes with build index
 * 11 to 15, the zombie moves straight at the player with MoveTowards instead of pathing and does
 * not walk back after giving up.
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

public class Story_AI : MonoBehaviour
{
    private bool detected = false;
    public GameObject zombieghost;
    public int health = 5;
    public GameObject player;
    private Vector3 startpos;
    public int aidistance = 8;
    private NavMeshAgent agent;



    private bool counting = false;
    private float giveuptimer = 0;
    private float ghosttimer = 0;
    private bool damageanimating = false;
    /// <summary>
    /// Sprite color captured in Start and restored after each damage flash.
    /// </summary>
    private Color originalcolor;
    // Start is called before the first frame update
    void Start()
    {
        originalcolor = gameObject.GetComponent<SpriteRenderer>().color;
        startpos = transform.position;
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
    }
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("enemy"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), collision.collider, true);
        }
        // A bullet that stays in contact removes 1 health on each frame of contact. If that
        // reaches 0, the zombie is destroyed here without the kills, zombiesleft, mana and
        // saved-count updates made in OnCollisionEnter2D.
        if (collision.collider.CompareTag("bullet"))
        {
            health -= 1;
            if (!detected)
            {
                detected = true;
            }
            if (health <= 0)
            {
                movement.nearenemy = false;
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.collider.CompareTag("enemy"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), collision.collider, true);
        }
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
            if (health <= 0)
            {
                globalvars.kills++;
                movement.nearenemy = false;
                globalvars.zombiesleft--;
                globalvars.mana += 20;
                PlayerPrefs.SetInt("totalkills", PlayerPrefs.GetInt("totalkills") + 1);
                Destroy(gameObject);
            }
        }
    }

    void OnDestroy()
    {
        movement.nearenemy = false;
    }


    /// <summary>
    /// Detection is recomputed on each physics step: it is true only within aidistance and off the
    /// stairs, so it turns off as soon as the player leaves range.
    /// </summary>
    void FixedUpdate()
    {
        if (globalvars.onstairs)
        {
            detected = false;
        }
        else
        {
            if (distancecalc() < aidistance)
            {
                detected = true;
            }
            else
            {
                detected = false;
            }
        }
    }
    void Update()
    {
        if (globalvars.paused)
        {
            agent.enabled = false;
            return;
        }
        else
        {
            agent.enabled = true;
        }

        // Nothing runs while the player is undetected and no give-up countdown is active.
        if (!detected && !counting)
        {
            return;
        }

        // Counting starts when the player is on stairs or beyond aidistance. Once started, it runs
        // to the end even if the player comes back.
        if (globalvars.onstairs || (distancecalc() > aidistance && !counting))
        {
            counting = true;
        }

        if (counting)
        {
            // After more than 3 seconds of counting, the zombie walks back to startpos. In build
            // indices 11 to 15, no destination is set.
            if (giveuptimer > 3)
            {
                detected = false;
                if (SceneManager.GetActiveScene().buildIndex != 11 &&
                    SceneManager.GetActiveScene().buildIndex != 12 &&
                    SceneManager.GetActiveScene().buildIndex != 13 &&
                    SceneManager.GetActiveScene().buildIndex != 14 &&
                    SceneManager.GetActiveScene().buildIndex != 15)
                {
                    agent.SetDestination(startpos);
                }
                giveuptimer = 0;
                counting = false;
            }
            else
            {
                giveuptimer += Time.deltaTime;
            }
        }
        if (detected)
        {
            if (SceneManager.GetActiveScene().buildIndex == 11 ||
                SceneManager.GetActiveScene().buildIndex == 12 ||
                SceneManager.GetActiveScene().buildIndex == 13 ||
                SceneManager.GetActiveScene().buildIndex == 14 ||
                SceneManager.GetActiveScene().buildIndex == 15)
            {
                // MoveTowards covers at most agent.speed units per second in a straight line,
                // ignoring the navmesh, and never overshoots the player.
                float step = agent.speed * Time.deltaTime;

                // Move the enemy towards the player at a constant speed, limited by step
                transform.position = Vector3.MoveTowards(transform.position, player.transform.position, step);
            }
            else
            {
                agent.SetDestination(player.transform.position);
            }
        }
    }

    private void LateUpdate()
    { 
        // Zombies more than 20 units from the player skip the rotation lock and the ghost trail.
        if(distancecalc() > 20)
        {
            return;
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
    }

    float distancecalc()
    {
        return Vector3.Distance(player.transform.position, transform.position);
    }

    IEnumerator damaged_anim()
    {
        damageanimating = true;
        agent.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        yield return new WaitForSeconds(0.2f);
        agent.gameObject.GetComponent<SpriteRenderer>().color = originalcolor;
        damageanimating = false;
    }
}
