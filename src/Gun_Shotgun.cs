/*
 * Fires a three-pellet shotgun spread toward the cursor and manages a two-shell magazine against a
 * shared reserve held in globalvars. Update reads the first XInput gamepad when one is connected
 * and the keyboard otherwise, so the two never act in the same frame. A shot clears
 * globalvars.canshoot, and ResetShoot sets it again after shootDelay. Reload holds
 * globalvars.reloading for reloadtime and then moves shells from totalammo into
 * shotgunbulletsleft. Firing is refused while the reload sound plays or a reload is pending, and
 * an empty magazine starts a reload by itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

public class Gun_Shotgun : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform bulletSpawnPoint;
    public GameObject cursor;
    public AudioSource reloadsfx;
    public camerashake camerashakeobj;
    public AudioSource outofammo;

    /// <summary>
    /// Seconds between shots, which is how long ResetShoot waits before setting canshoot again.
    /// </summary>
    private float shootDelay = 1f;
    private float bulletSpeed = 250f;
    private float bulletLifetime = 2f;
    /// <summary>
    /// Seconds Reload waits after starting the reload sound, before any shells are moved.
    /// </summary>
    private float reloadtime = 4.7f;
    /// <summary>
    /// Set only while a Reload coroutine runs. Update can start Reload every frame, and with this
    /// set the extra coroutines exit at once instead of stacking.
    /// </summary>
    private bool reloadrunning = false;

    void Update()
    {
        if (GamePad.GetState(PlayerIndex.One).IsConnected)
        {
            if (!globalvars.paused)
            {
                // Trigger travel above 0.3 counts as a pull. Holding it fires again each time
                // ResetShoot sets canshoot, while the keyboard path needs a fresh key press for
                // each shot.
                if (GamePad.GetState(PlayerIndex.One).Triggers.Right > 0.3f)
                {
                    if (globalvars.canshoot && !reloadsfx.isPlaying && !globalvars.reloading)
                    {
                        if (globalvars.shotgunbulletsleft > 0)
                        {
                            Shoot();
                            globalvars.canshoot = false;
                            StartCoroutine(ResetShoot());
                        }
                        else
                        {
                            // An empty magazine with shells in reserve starts a reload; the empty
                            // sound plays only when the reserve is also at zero.
                            if (globalvars.totalammo > 0)
                            {
                                StartCoroutine(Reload());
                                return;
                            }
                            outofammo.Play();
                        }
                    }
                }

                // A manual reload is allowed whenever fewer than two shells are loaded, two being
                // the most Reload puts in the magazine.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Y == ButtonState.Pressed)
                {
                    if (!globalvars.reloading)
                    {
                        if (globalvars.shotgunbulletsleft < 2)
                        {
                            if (globalvars.totalammo > 0)
                            {
                                StartCoroutine(Reload());
                            }
                        }
                    }
                }
                // Checked every frame, so an empty magazine reloads without a trigger pull; the
                // reloadrunning guard in Reload absorbs the repeated starts.
                if (!globalvars.reloading)
                {
                    if (globalvars.shotgunbulletsleft <= 0)
                    {
                        if (globalvars.totalammo > 0)
                        {
                            StartCoroutine(Reload());
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            if (!globalvars.paused)
            {

                // The keybind entry at index 5 is cast to a KeyCode and used to fire; GetKeyDown
                // reports only the frame the key goes down.
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[5]))
                {
                    if (globalvars.canshoot && !reloadsfx.isPlaying && !globalvars.reloading)
                    {
                        if (globalvars.shotgunbulletsleft > 0)
                        {
                            Shoot();
                            globalvars.canshoot = false;
                            StartCoroutine(ResetShoot());
                        }
                        else
                        {
                            if (globalvars.totalammo > 0)
                            {
                                StartCoroutine(Reload());
                                return;
                            }
                            else
                            {

                                outofammo.Play();
                            }
                        }
                    }
                }
                // Index 8 is used as the reload key, with the same under-two-shells rule as the Y
                // button.
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[8]))
                {
                    if (!globalvars.reloading)
                    {
                        if (globalvars.shotgunbulletsleft < 2)
                        {
                            if (globalvars.totalammo > 0)
                            {
                                StartCoroutine(Reload());
                            }
                        }
                    }
                }
                if (Input.GetKeyDown((KeyCode)globalvars.keybinds[8]))
                {
                    if (globalvars.shotgunbulletsleft < 2 && !globalvars.reloading)
                    {
                        if (globalvars.totalammo > 0)
                        {
                            StartCoroutine(Reload());
                        }
                    }
                }
            }
        }
    }

    private IEnumerator Reload()
    {
        if (reloadrunning)
        {
            yield break;
        }

        // Checked before any flag is set, so with no reserve the flags stay clear and no sound
        // plays.
        if (globalvars.totalammo < 1)
        {
            yield break;
        }
        reloadrunning = true;
        globalvars.reloading = true;
        reloadsfx.Play();
        // Shell counts are read only after the wait, so they include any change made to globalvars
        // during the reload.
        yield return new WaitForSeconds(reloadtime);
        // Fewer than two shells in reserve. A reserve of 0 or 1 goes to the top-up branch. A
        // negative reserve is set to 0 and leaves the magazine as it was.
        if (globalvars.totalammo - 2 < 0)
        {
            if (globalvars.totalammo - 2 < -2)
            {
                globalvars.totalammo = 0;
            }
            else
            {
                // Example: 1 loaded, 1 reserve pools to 2, giving 2 loaded and 0 reserve. With 0
                // loaded and 1 reserve, 1 is loaded.
                globalvars.totalammo += globalvars.shotgunbulletsleft;
                if (globalvars.totalammo - 2 < 0)
                {
                    globalvars.shotgunbulletsleft = globalvars.totalammo;
                    globalvars.totalammo = 0;
                }
                else
                {
                    globalvars.totalammo -= 2;
                    globalvars.shotgunbulletsleft = 2;
                }
            }
        }
        else
        {
            // Two or more shells in reserve: loaded shells go back into the pool and two come out.
            // Example: 1 loaded and 5 in reserve makes 6, leaving 4 in reserve and 2 loaded.
            globalvars.totalammo += globalvars.shotgunbulletsleft;
            globalvars.totalammo -= 2;
            globalvars.shotgunbulletsleft = 2;
        }


        // Also ends any pending shot cooldown, so the gun can fire as soon as the reload finishes.
        globalvars.canshoot = true;
        globalvars.reloading = false;
        reloadrunning = false;
    }

    private IEnumerator ResetShoot()
    {
        // Wait for the specified delay
        yield return new WaitForSeconds(shootDelay);
        // Re-enable shooting
        globalvars.canshoot = true;
    }

    /// <summary>
    /// Spawns three pellets: one along the cursor direction and two turned 15 degrees to either
    /// side about the z axis. Each is destroyed after bulletLifetime.
    /// </summary>
    private void Shoot()
    {
  
        if (SceneManager.GetActiveScene().buildIndex == scenes.TUTORIAL_ROOM)
        {
            globalvars.tutorialgunshoot = true;
        }
        StartCoroutine(camerashakeobj.Shake(0.2f, .1f));
        // Calculate shoot direction
        Vector2 cursorPosition = new Vector2(cursor.transform.position.x, cursor.transform.position.y);
        // Instantiate bullet prefab at spawn point
        GameObject bullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, Quaternion.identity);
        GameObject bullet2 = Instantiate(bulletPrefab, bulletSpawnPoint.position, Quaternion.identity);
        GameObject bullet3 = Instantiate(bulletPrefab, bulletSpawnPoint.position, Quaternion.identity);

        bullet.SetActive(true);
        bullet2.SetActive(true);
        bullet3.SetActive(true);
        // Set bullet's rotation to face the shoot direction
        Vector2 shootDirectionNormalized = (cursorPosition - (Vector2)bulletSpawnPoint.position).normalized;
        bullet.transform.right = shootDirectionNormalized;
        bullet2.transform.right = Quaternion.Euler(0, 0, 15f) * shootDirectionNormalized;
        bullet3.transform.right = Quaternion.Euler(0, 0, -15f) * shootDirectionNormalized;
        // Get Rigidbody2D component of the bullet
        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet2Rb = bullet2.GetComponent<Rigidbody2D>();
        Rigidbody2D bullet3Rb = bullet3.GetComponent<Rigidbody2D>();
        // Set bullet's velocity
        bulletRb.velocity = shootDirectionNormalized * bulletSpeed;
        // The side pellets keep full speed. For a direction of (1,0), the +15 degree pellet gets
        // about (241.5, 64.7), which has magnitude 250. The Vector2 is widened to z = 0 for the
        // rotation and then cast back.
        bullet2Rb.velocity = (Vector2)(Quaternion.Euler(0, 0, 15f) * shootDirectionNormalized * bulletSpeed);
        bullet3Rb.velocity = (Vector2)(Quaternion.Euler(0, 0, -15f) * shootDirectionNormalized * bulletSpeed);
        // Destroy bullet after a certain time
        Destroy(bullet, bulletLifetime);
        Destroy(bullet2, bulletLifetime);
        Destroy(bullet3, bulletLifetime);
        // Decrement bullets left
        if (!globalvars.noreload)
        {
            // While globalvars.noreload is set, the count stays the same and the magazine never
            // empties.
            globalvars.shotgunbulletsleft--;
        }
    }
}
