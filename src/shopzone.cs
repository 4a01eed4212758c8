/*
 * Sets globalvars.shopzone while a collider tagged Player overlaps this trigger and clears it when
 * that collider leaves. The Stay handler sets it again every physics step.
 */
using System.Dynamic;
using UnityEngine;
using XInputDotNetPure;

public class shopzone : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.tag == "Player")
		{
			globalvars.shopzone = true;
		}
	}
	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.tag == "Player")
		{
			globalvars.shopzone = false;
		}
	}
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            globalvars.shopzone = true;
        }
    }
}
