/*
 * Zeroes the body's linear velocity stopTime seconds after a collision, counted in physics steps.
 */
using UnityEngine;

public class obj : MonoBehaviour
{
    public float stopTime = 2f;
    private Rigidbody2D rb;
    private bool isCollided = false;
    private float timer = 0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        isCollided = true;
    }

    private void FixedUpdate()
    {
        if (isCollided)
        {
            // Inside FixedUpdate this is the fixed step; new collisions during the countdown don't
            // restart it.
            timer += Time.deltaTime;
            if (timer >= stopTime)
            {
                rb.velocity = Vector2.zero;
                isCollided = false;
                timer = 0f;
            }
        }
    }
}
