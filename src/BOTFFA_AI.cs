/*
 * Drives a free-for-all bot. Each frame, Update picks the nearest player or bot within aidistance,
 * aims the gun at it and casts a ray from the muzzle. If the ray reaches a bot or player, the bot
 * calls Shoot and chases that target through its NavMeshAgent; otherwise it wanders between random
 * nodes. Start and each respawn set aidistance and spawndelay from globalvars.botdiff, and
 * spawndelay blocks firing until Update has counted it down. Bullet hits cost health, and at zero
 * the bot is moved to a random spawn point instead of being destroyed; the player is rewarded only
 * when the fatal hit was tagged "bullet".
 */
using System;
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

public class BOTFFA_AI : MonoBehaviour
{
    /// <summary>
    /// Waypoints the bot wanders between when no bot or player is in line of sight, picked at
    /// random.
    /// </summary>
    public Transform[] nodes;
    public bool isendless = false;
    /// <summary>
    /// Node the bot is walking to; it is replaced once the bot comes within 0.5 units of it.
    /// </summary>
    private Transform tmptransform;
    public GameObject gun;
    public GameObject[] spawnpoints;
    private Vector2 startpos;
    public GameObject player;
    private bool detected = false;
    private NavMeshAgent agent;
    /// <summary>
    /// Range in units for both target selection and the line-of-sight ray: 5 by default, 7 for
    /// botdiff 1, 15 for botdiff 2.
    /// </summary>
    int aidistance = 5;
    //values will automatically be modified when the ai spawns;easy looks super easy and hard looks super hard for realism
    float spawndelay = 1f;
    /// <summary>
    /// Each bullet hit removes 20, so five hits take the bot from 100 to zero.
    /// </summary>
    int health = 100;
    int ammo = 30;
    public GameObject bullet;
    public GameObject bulspawn;
    GameObject target;
    /// <summary>
    /// Seconds of fast movement since the last trail ghost was spawned; see the trail step in
    /// Update.
    /// </summary>
    float ghosttimer;
    public GameObject zombieghost;
    /// <summary>
    /// Target set by UpdateClosestObject on each frame; it is null when nothing is within
    /// aidistance.
    /// </summary>
    GameObject closest_obj;
    public SpriteRenderer sp;
    /// <summary>
    /// Starts at 0, and Shoot fires only below zero, so the first Shoot call just counts it down
    /// and the second call fires.
    /// </summary>
    float shootdelay;

    /// <summary>
    /// Fires one bullet at closest_obj, which must be non-null here. Nothing fires while spawndelay is
    /// still above zero after a spawn or respawn.
    /// </summary>
    void Shoot()
    {
        if (spawndelay > 0)
        {
            return;
        }

        // The cooldown runs down only inside this call, and Update calls Shoot only while the ray
        // reaches a bot or player, so time without line of sight does not shorten it.
        if (shootdelay < 0.0f)
        {
            // The reload replaces the shot that would empty the magazine. From 30, 29 bullets
            // fire, and the call that finds ammo at 1 waits 4.7 seconds and refills to 30 without
            // firing.
            if (ammo - 1 == 0)
            {
                shootdelay = 4.7f;
                ammo = 30;
            }
            else
            {
                // Any difficulty string other than "normal" or "hard" sets a 999-second cooldown
                // after this shot.
                if (utils.inttodiffstring(globalvars.botdiff) == "normal")
                {
                    shootdelay = 0.14f;
                }
                else if (utils.inttodiffstring(globalvars.botdiff) == "hard")
                {
                    shootdelay = 0.09f;
                }
                else
                {
                    shootdelay = 999.0f;
                }
                GameObject bullet_instance = Instantiate(bullet, bulspawn.transform.position, Quaternion.identity);
                bullet_instance.SetActive(true);

                // The bullet aims at the target's position at this moment and moves at 10 units
                // per second. LookRotation with forward on Z turns its up axis toward the target
                // in 2D.
                Vector3 bullet_dir = (closest_obj.transform.position - bullet_instance.transform.position).normalized;
                bullet_instance.transform.rotation = Quaternion.LookRotation(Vector3.forward, bullet_dir);
                bullet_instance.GetComponent<Rigidbody2D>().velocity = bullet_dir * 10f;
                ammo = ammo - 1;
            }
        }
        else
        {
            shootdelay = shootdelay - Time.deltaTime;
        }
    }

    void Start()
    {
        Debug.Log(globalvars.botdiff);
        // botdiff 0 keeps the field defaults (aidistance 5, spawndelay 1). Hard bots may fire from
        // their first frame.
        switch (globalvars.botdiff)
        {
            case (0):
                break;

            case (1):
                aidistance = 7;
                spawndelay = 1f;
                break;

            case (2):
                aidistance = 15;
                spawndelay = 0f;
                break;
        }
        startpos = transform.position;
        agent = GetComponent<NavMeshAgent>();
        // Update instead holds the transform at identity on each frame, so the 2D sprite never
        // tilts.
        agent.updateRotation = false;
        gun.GetComponent<SpriteRenderer>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Contact with another enemy-tagged collider is ignored from the first touch on, so the
        // two pass through each other afterwards.
        if (collision.collider.CompareTag("enemy"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), collision.collider, true);
        }
        // Both "bullet" and "enemy_bullet" hits cost health, but only a kill by a "bullet" hit
        // grants the rewards below.
        if (collision.collider.CompareTag("bullet") || collision.collider.CompareTag("enemy_bullet"))
        {
            // The flag stops a second flash from starting while one is still running within its
            // 0.2 seconds.
            if (!damageanimating)
            {
                StartCoroutine(damaged_anim());
            }
            health -= 20;
            if (!detected)
            {
                detected = true;
            }
            if (health <= 0)
            {
                // Position, health and ammo are reset. spawndelay is set again only for botdiff 1
                // and 2, and detected stays as it was.
                gameObject.transform.position = spawnpoints[UnityEngine.Random.Range(0, spawnpoints.Length)].transform.position;
                health = 100;
                ammo = 30;
                switch (globalvars.botdiff)
                {
                    case (0):
                        break;

                    case (1):
                        spawndelay = 1f;
                        break;

                    case (2):
                        spawndelay = 0f;
                        break;
                }

                if (collision.collider.CompareTag("bullet"))
                {
                    globalvars.mp_enemieskilled++;
                    // Stamina rises by 0.2 up to 1 and health by 20 up to 100. For example,
                    // stamina 0.9 becomes 1, not 1.1.
                    if (globalvars.stamina + 0.2f > 1.0f)
                    {
                        globalvars.stamina = 1;
                    }
                    else
                    {
                        globalvars.stamina += 0.2f;
                    }

                    globalvars.totalammo += 30;

                    // Random.Range on ints excludes its upper bound, so each kill adds 101 to 124
                    // points.
                    globalvars.ffascore += (100 + UnityEngine.Random.Range(1, 25));

                    if (globalvars.health + 20 > 100)
                    {
                        globalvars.health = 100;
                    }
                    else
                    {
                        globalvars.health += 20;
                    }
                    // The lifetime kill count is kept in PlayerPrefs, encrypted with
                    // globalvars.key, and changes only at non-zero difficulty. An empty entry is
                    // started at "1"; otherwise it is decrypted, parsed, incremented and encrypted
                    // again. If parsing fails, TryParse leaves num at 0, so the saved count
                    // becomes 1.
                    if (globalvars.botdiff != 0)
                    {
                        if (PlayerPrefs.GetString("mp_totalkills", "") == "")
                        {
                            PlayerPrefs.SetString("mp_totalkills", Encryption.EncryptString("1", globalvars.key));
                            globalvars.kills++;
                        }
                        else
                        {
                            string str = Encryption.DecryptString(PlayerPrefs.GetString("mp_totalkills"), globalvars.key);
                            int num;
                            int.TryParse(str, out num);
                            num++;
                            str = Encryption.EncryptString(num.ToString(), globalvars.key);

                            PlayerPrefs.SetString("mp_totalkills", str);
                            globalvars.kills++;
                        }
                    }
                }
            }
        }


        // Katana hits count only outside the endless-mode shop, and kill at once: the bot respawns
        // at a random spawn point with full health.
        if (collision.collider.CompareTag("katanablade") && !globalvars.endless_mode_isinshop)
        {
            gameObject.transform.position = spawnpoints[UnityEngine.Random.Range(0, spawnpoints.Length)].transform.position;
            health = 100;
            // Unlike a bullet kill, this path lowers zombiesleft, adds 20 mana and raises the
            // unencrypted totalkills entry. It does not reset ammo or spawndelay.
            globalvars.zombiesleft--;
            globalvars.mana += 20;
            PlayerPrefs.SetInt("totalkills", PlayerPrefs.GetInt("totalkills") + 1);
            movement.nearenemy = false;
        }
    }

    void OnDestroy()
    {
        movement.nearenemy = false;
    }

    void Update()
    {
        // While paused, the agent is disabled and nothing else runs, so spawndelay, the ghost
        // timer and the shot cooldown all hold still.
        if (globalvars.paused)
        {
            agent.enabled = false;
            return;
        }
        else
        {
            agent.enabled = true;
        }

        if (spawndelay >= 0)
            spawndelay -= Time.deltaTime;

        if(agent.transform.rotation != Quaternion.identity)
        {
            agent.transform.rotation = Quaternion.identity;
        }

        // zombieghost stuff
        Vector3 currentVelocity = agent.velocity;
        // A ghost is spawned after each 0.2 seconds spent moving faster than 0.5 units per second.
        // The timer is kept, not reset, while the bot is slow or still.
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

        // At botdiff 0, none of the targeting, shooting or wandering below runs, so the agent gets
        // no destination from this script.
        if (globalvars.botdiff != 0)
        {
            UpdateClosestObject();
            if (closest_obj != null)
            {
                // rotate gun to look at closest obj
                Vector3 lookDir = (closest_obj.transform.position - gun.transform.position);
                gun.transform.rotation = Quaternion.LookRotation(Vector3.forward, lookDir.normalized);
            }

            if (closest_obj!= null)
            {
                // rotate gun to look at closest obj
                Vector3 lookDir = (closest_obj.transform.position - gun.transform.position);
                gun.transform.rotation = Quaternion.LookRotation(Vector3.forward, lookDir.normalized);
                // Because the catch is empty, an exception inside RotateGunTowards keeps whatever
                // rotation it had already applied.
                try
                {
                    RotateGunTowards(closest_obj.transform.position);
                }
                catch { }
            }
            

            
            // The ray starts at the muzzle and is limited to aidistance. The bot shoots and chases
            // only if the first collider hit is a bot or player. Otherwise, or with no target, it
            // heads to a random node.
            RaycastHit2D hit = default;
            if (closest_obj != null)
            {
                Vector3 direction = (closest_obj.transform.position - bulspawn.transform.position);
                Vector3 normalizedDirection = direction.normalized;
                hit = Physics2D.Raycast(bulspawn.transform.position, normalizedDirection, aidistance);
            }
            if (hit.collider != null)
            {
                if (hit.collider.CompareTag("bot") || hit.collider.CompareTag("Player"))
                {
                    Shoot();
                    try
                    {
                        agent.SetDestination(closest_obj.transform.position);
                    }
                    catch { }
                }
                else
                {
                    // A new random node is picked once the bot has reached the one it heads to.
                    int rand = UnityEngine.Random.Range(0, nodes.Length);
                    // If nodes is empty, Random.Range(0, 0) returns 0 and nodes[0] throws inside
                    // the try. The catch then leaves the old destination in place.
                    try
                    {
                        if (tmptransform == null || Vector2.Distance(transform.position, tmptransform.position) < 0.5f)
                        {
                            tmptransform = nodes[rand];
                        }
                        agent.SetDestination(tmptransform.position);
                    }
                    catch { }
                }
            }
            else
            {
                // Same wandering as above, used when there is no target or the ray hits nothing
                // within aidistance.
                int rand = UnityEngine.Random.Range(0, nodes.Length);
                try
                {
                    if (tmptransform == null || Vector2.Distance(transform.position, tmptransform.position) < 0.5f)
                    {
                        tmptransform = nodes[rand];
                    }
                    agent.SetDestination(tmptransform.position);
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// Turns the gun by its Atan2 angle: 0 degrees for a target to the right, 90 above, 180 to the
    /// left. It flips sp vertically when the target is left of the parent, so the gun sprite stays
    /// upright.
    /// </summary>
    void RotateGunTowards(Vector3 targetPosition)
    {
        // Calculate the direction towards the target position
        Vector3 directionToTargetPos = targetPosition - gun.transform.position;
        
        // Calculate the angle in degrees
        float angleTargetPos = Mathf.Atan2(directionToTargetPos.y, directionToTargetPos.x) * Mathf.Rad2Deg;

        // Apply the rotation to face the target position
        gun.transform.rotation = Quaternion.AngleAxis(angleTargetPos, Vector3.forward);

        // transform.parent is read here, so a bot without a parent throws at this point. Update's
        // empty catch then keeps the rotation set above.
        Vector3 gunPosition = transform.parent.position;
        Vector3 gunPositionModified = targetPosition;
        gunPositionModified.z = 0;

        Vector3 guntoplayerdir = (gunPositionModified - gunPosition).normalized;
        float gunangle = Mathf.Atan2(guntoplayerdir.y, guntoplayerdir.x) * Mathf.Rad2Deg;

        // The side test uses the parent's x, not the gun's, and a target level with it in x counts
        // as left and flips the sprite.
        if (gunPositionModified.x > gunPosition.x)
        {
            sp.flipY = false;
            gun.transform.localPosition = new Vector3(-0.001f, -0.0128f, 0f);
        }
        else
        {
            sp.flipY = true;
            gun.transform.localPosition = new Vector3(-0.001f, -0.0128f, 0f);
        }
    }

    /// <summary>
    /// Finds the nearest other player or bot by straight-line distance, rescanning every tagged
    /// object on each call. A candidate replaces the current best only if it is more than 1.5 units
    /// closer. For example, with the best at 6, an object at 5 is skipped but one at 4.4 replaces
    /// it. A nearest object beyond aidistance leaves no target.
    /// </summary>
    void UpdateClosestObject()
    {
        GameObject[] playerObjects = GameObject.FindGameObjectsWithTag("Player");
        GameObject[] botObjects = GameObject.FindGameObjectsWithTag("bot");

        // Combine both arrays
        List<GameObject> allObjects = new List<GameObject>();
        allObjects.AddRange(playerObjects);
        allObjects.AddRange(botObjects);
        
        float minDistance = Mathf.Infinity;
        GameObject tmpobj = null;
        foreach (GameObject obj in allObjects)
        {
            // Skips this bot's own object, which would otherwise be found at distance 0 if it
            // carries one of the searched tags.
            if (obj!= gameObject)
            {
                float distance = distancecalc(obj);
                // minDistance starts at infinity, so the first candidate is always taken whatever
                // the 1.5 margin.
                if (distance + 1.5f < minDistance)
                {
                    minDistance = distance;
                    tmpobj = obj;
                }
            }
        }
        if(tmpobj != null)
        {
            // The range check comes after the choice, so a nearest object outside aidistance
            // clears the target.
            if(Vector3.Distance(transform.position, tmpobj.transform.position) > aidistance)
            {
                tmpobj = null;
            }
        }
        
        closest_obj = tmpobj;
    }

    /// <summary>
    /// The parameter hides the component's gameObject property. The result is the distance from
    /// this bot to the given object.
    /// </summary>
    float distancecalc(GameObject gameObject)
    {
        return Vector3.Distance(gameObject.transform.position , transform.position);
    }

    bool damageanimating = false;
    /// <summary>
    /// Tints the sprite red for 0.2 seconds and then sets it to plain white, not back to an earlier
    /// color.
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
