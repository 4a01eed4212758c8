/*
 * Destructible crate. Enemies or bots destroy it on contact once
 * globalvars.tutorial_endless_mode_showed is set, and each hit by either bullet tag lowers health
 * by one, removing the box at zero.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;
public class box : MonoBehaviour
{
    /// <summary>
    /// With the default of 1, a single bullet hit removes the box.
    /// </summary>
    public int health = 1;
    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.collider.tag == "enemy" || collision.collider.tag == "bot")
        {
            if (globalvars.tutorial_endless_mode_showed == true)
            {
                Destroy(gameObject);
            }
        }

        if (collision.collider.tag == "bullet" || collision.collider.tag == "enemy_bullet" && health >= 0)
        {
            health--;//take one heakth
            if(health <= 0)
            {
                Destroy(gameObject);
            }
        }
        else if (collision.collider.tag == "bullet" || collision.collider.tag == "enemy_bullet" && health <= 0)
        {
            Destroy(gameObject);
        }
        
    }
}
