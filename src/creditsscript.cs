/*
 * Scrolls the object upward by 0.025 units every fixed step and loads the scene at build index 1
 * once its y passes 9.1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


public class creditsscript : MonoBehaviour
{
    void FixedUpdate()
    {
        Debug.Log(transform.position.y);
        if (transform.position.y > 9.1f)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 0.025f, transform.position.z);
        }
    }
}
