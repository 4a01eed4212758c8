using UnityEngine;

/// <summary>
/// Stairs: globalvars.onstairs is set while the player is inside, as shopzone does for
/// globalvars.shopzone, and Story_AI and Endless_AI drop the chase meanwhile.
/// </summary>
public class stairszone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            globalvars.onstairs = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            globalvars.onstairs = false;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            globalvars.onstairs = true;
        }
    }
}
