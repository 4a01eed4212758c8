/*
 * Fires assault-rifle bullets toward the cursor and manages a 30-round magazine drawn from a
 * shared reserve. Input comes from the first XInput gamepad when one is connected, and otherwise
 * from keyboard bindings. Firing is gated by globalvars.canshoot: a shot clears it and ResetShoot
 * sets it again after shootDelay, which caps the fire rate. Reload runs as a coroutine. Until it
 * finishes, reloadrunning on this instance and the shared globalvars.reloading block new shots and
 * further reloads. Ammo counts and the pause, death and reload flags live in globalvars, so other
 * scripts read and change them too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XInputDotNetPure;
public class Gun_AR : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform bulletSpawnPoint;
    public GameObject cursor;
    public AudioSource outofammo, reloadsfx;

    /// <summary>
    /// Seconds between shots. At 0.12 the rifle fires at most about 8 shots per second while the
    /// trigger or key is held.
    /// </summary>
    float shootDelay = 0.12f;
    float bulletSpeed = 250f;
    float bulletLifetime = 2f;
    /// <summary>
    /// Seconds that Reload waits before moving any rounds. Firing stays blocked the whole time
    /// because globalvars.reloading is true.
    /// </summary>
    float reloadtime = 4.7f;

    /// <summary>
    /// Per-instance guard checked at the start of Reload, kept apart from the shared
    /// globalvars.reloading flag.
    /// </summary>
    bool reloadrunning;

    public camerashake camerashakeobj;

    // Update is called once per frame
    void Update()
    {
        // Only one input source is read each frame: the gamepad when one is connected, otherwise
        // the keyboard branch below.
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (!globalvars.paused)
            {
                // The trigger is analog. Any value above 0.3 counts as held, so holding it fires
                // again each time canshoot comes back.
                if (GamePad.GetState(PlayerIndex.One).Triggers.Right > 0.3f && globalvars.canshoot && !globalvars.reloading)
                {

                    // With an empty magazine, the empty-click sound plays only when the reserve is
                    // also gone. Otherwise the automatic reload below refills the magazine.
                    if (globalvars.arbulletsleft <= 0)
                    {
                        if (globalvars.totalammo <= 0)
                        {
                            outofammo.Play();
                        }
                    }
                    else
                    {
                        Shoot();

                        // The shot that empties the magazine starts a reload at once instead of
                        // waiting for the next frame's check.
                        if (globalvars.arbulletsleft <= 0)
                        {
                            StartCoroutine(Reload());
                        }

                        // Reload sets canshoot back to true only at its end, so during a reload
                        // firing stays blocked by the reloading flag as well.
                        globalvars.canshoot = false;
                        StartCoroutine(ResetShoot());
                    }


                }
            }

            if (!globalvars.paused && !globalvars.dead)
            {
                // Checked every frame while the magazine is empty and reserve remains. The
                // reloadrunning guard in Reload stops overlapping reloads.
                if (globalvars.arbulletsleft <= 0 && globalvars.totalammo > 0)
                {
                    if (!globalvars.reloading)
                    {
                        StartCoroutine(Reload());
                    }
                }

                // This checks whether Y is down, not whether it was just pressed, so holding Y
                // retries every frame. Duplicate reloads are stopped by the reloading check and by
                // reloadrunning, and a full 30-round magazine is skipped.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Pressed)
                {
                    if (!globalvars.reloading && globalvars.arbulletsleft < 30)
                    {
                        StartCoroutine(Reload());
                    }
                }
            }
        }
        else
        {
            // GetKey is true while the key is held, so the bound key fires continuously, like a
            // held trigger.
            if (!globalvars.paused && Input.GetKey((KeyCode)globalvars.keybinds[5]))
            {
                if (globalvars.canshoot && !globalvars.reloading)
                {

                    if (globalvars.arbulletsleft <= 0)
                    {
                        if (globalvars.totalammo <= 0)
                        {
                            outofammo.Play();
                        }
                    }
                    else
                    {
                        Shoot();
                
                        if (globalvars.arbulletsleft <= 0)
                        {
                            StartCoroutine(Reload());
                        }

                        globalvars.canshoot = false;
                        StartCoroutine(ResetShoot());
                    }

                }
            }

            if (!globalvars.paused && !globalvars.dead)
            {
                if (globalvars.arbulletsleft <= 0 && globalvars.totalammo > 0)
                {
                    if (!globalvars.reloading)
                    {
                        StartCoroutine(Reload());
                    }
                }

                // GetKeyDown is true only on the frame of the press, unlike the held check on
                // gamepad Y.
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[8]))
                {
                    if (!globalvars.reloading && globalvars.arbulletsleft < 30)
                    {
                        StartCoroutine(Reload());
                    }
                }
            }
        }
        
    }

    IEnumerator ResetShoot()
    {
        yield return new WaitForSeconds(shootDelay);
        globalvars.canshoot = true;
    }

    IEnumerator Reload()
    {
        // Returns before setting any flag, so an empty reserve never leaves reloading stuck at
        // true.
        if (reloadrunning == true || globalvars.totalammo < 1)
        {
            yield break;
        }
        reloadrunning = true;

        globalvars.reloading = true;

        reloadsfx.Play();
        yield return new WaitForSeconds(reloadtime);



        // Branch for a reserve of fewer than 30 rounds.
        if (globalvars.totalammo - 30 < 0)
        {
            // This means a reserve below 1. Entry required at least 1, so this branch is reached
            // only if the reserve fell during the wait. The reserve is then set to 0 and the
            // magazine is left as it is.
            if (globalvars.totalammo - 30 < -29)
            {
                globalvars.totalammo = 0;
            }
            else
            {
                // Leftover rounds return to reserve before refilling. Reserve 20 with magazine 5
                // gives magazine 25, reserve 0. Reserve 25 with magazine 10 gives magazine 30,
                // reserve 5. Reserve 20 with an empty magazine gives magazine 20, reserve 0.
                globalvars.totalammo += globalvars.arbulletsleft;

                if (globalvars.totalammo - 30 < 0)
                {
                    globalvars.arbulletsleft = globalvars.totalammo;
                    globalvars.totalammo = 0;
                }
                else
                {
                    globalvars.totalammo -= 30;
                    globalvars.arbulletsleft = 30;
                }
            }
        }
        else
        {
            // With reserve 90 and magazine 10, the 10 go back and 30 come out: reserve 70,
            // magazine 30. An empty magazine takes 30 out of the reserve.
            globalvars.totalammo += globalvars.arbulletsleft;

            globalvars.totalammo -= 30;

            globalvars.arbulletsleft = 30;
        }


        // Clearing both flags lets the next reload start and reopens firing.
        globalvars.canshoot = true;
        globalvars.reloading = false;
        reloadrunning = false;

    }
    void Shoot()
    {

        StartCoroutine(camerashakeobj.Shake(0.2f, 0.05f));
        // Only the cursor's x and y are used, so the aim stays in the 2D plane.
        Vector2 mp = new Vector2(cursor.transform.position.x, cursor.transform.position.y);

        GameObject bullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, Quaternion.identity);
        bullet.SetActive(true);

        // The direction is normalized, so bullet speed equals bulletSpeed however far away the
        // cursor is.
        Vector2 direction = (mp - (Vector2)bulletSpawnPoint.position).normalized;

        // Turns the bullet so its local x axis points along its flight.
        bullet.transform.right = direction;

        Rigidbody2D bulletRigidbody = bullet.GetComponent<Rigidbody2D>();
        bulletRigidbody.velocity = direction * bulletSpeed;

        // Each bullet is removed after bulletLifetime seconds, 2 here, whether or not it hit
        // anything.
        Destroy(bullet, bulletLifetime);

        // While noreload is set, shots leave the magazine count unchanged.
        if (globalvars.noreload == false)
        {
            globalvars.arbulletsleft--;
        }
    }
}
