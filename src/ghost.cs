/*
 * Spawns a short-lived object that, unless donttp is set, snaps to the player's position on Start
 * and destroys itself after despawndelay seconds.
 */
using System.Collections;
using UnityEngine;

public class ghost : MonoBehaviour
{
    public GameObject player;
    public bool donttp;
    public float despawndelay = 0.5f;
    void Start()
    {
        if (!donttp)
        {
            transform.position = player.transform.position;
        }
        StartCoroutine("despawn");
    }
    IEnumerator despawn()
    {
        yield return new WaitForSeconds(despawndelay);
        Destroy(gameObject);
    }
}
