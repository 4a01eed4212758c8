using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class bullet : MonoBehaviour
{
    private Rigidbody2D rb; //for perfomance
    private Vector3 vel;
    public Text count;
    public AudioSource sfx;
    void Start()
    {
        // Each shot activates its own copy of sfx, so the template object itself can stay
        // inactive.
        Instantiate(sfx.gameObject).SetActive(true);
        rb = gameObject.GetComponent<Rigidbody2D>(); //get only once for perfomance boost; 
        // Velocity is read once here, so it must be set before this bullet's first frame. Update
        // then reapplies it, keeping speed and direction fixed.
        vel = rb.velocity; //velocity var for perfomance
    }

    void Update()
    {
        rb.velocity = vel; //velocity reference for perfomance
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "wall")
        {
            Destroy(gameObject); //destroy bullet
            return;

        }
        else if (col.collider.tag == "box")
        {
            Destroy(gameObject); //destroy bullet
            return;

        }
        if (col.collider.tag == "Player")
        {
            Destroy(gameObject); //destroy bullet
            return;

        }
        if (col.collider.tag == "enemy")
        {
            Destroy(gameObject); //destroy bullet
            return;

        }
        // Only in the scene at build index 11 do colliders under a Grid destroy the bullet.
        if(SceneManager.GetActiveScene().buildIndex == 11) //ffa map buildIndex to 11 for perfomance
        {
            if(col.collider.gameObject.GetComponentInParent<Grid>() != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
