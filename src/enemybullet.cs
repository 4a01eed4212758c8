/*
 * Keeps an enemy projectile at a fixed velocity and removes it when it hits a wall, box, player or
 * enemy. Start records the body's velocity at that moment, and Update writes it back every frame,
 * so contacts cannot slow or deflect the projectile.
 */
using UnityEngine;
using XInputDotNetPure;

public class enemybullet : MonoBehaviour
{
    Vector3 vel;
    Rigidbody2D rb;
    
    public AudioSource sfx;
    void Start()
    {
		// Spawns an active copy of the sound object for this shot.
		Instantiate(sfx.gameObject).SetActive(true);

		rb = gameObject.GetComponent<Rigidbody2D>();
        vel = rb.velocity;
    }

    // Update is called once per frame
    void Update()
    {
        rb.velocity = vel;
    
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {



        if (collision.collider.tag == "wall"){
            Destroy(gameObject);
        }

        if (collision.collider.tag == "box")
        {
            Destroy(gameObject);
        }

        if (collision.collider.tag == "Player")
        {
            Destroy(gameObject);
        }

        if (collision.collider.tag == "enemy")
        {
            Destroy(gameObject);
        }
    }
}
