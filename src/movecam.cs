/*
 * While the right mouse button is held, moves this object against the mouse's screen motion each
 * frame, scaled by 3, by frame time and by the global sensitivity, so the view is dragged along.
 */
using UnityEngine;

public class movecam : MonoBehaviour
{
    private bool isdragging;
    private Vector3 lastmousepos;

    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            lastmousepos = Input.mousePosition;
            isdragging = true;
        }
        else if (Input.GetMouseButtonUp(1))
        {
            isdragging = false;
        }

        if (isdragging)
        {
            Vector3 currentmousepos = Input.mousePosition;
            Vector3 delta = currentmousepos - lastmousepos;
            transform.Translate(-delta * Time.deltaTime * 3f * globalvars.sensitivity);
            lastmousepos = currentmousepos;
        }
    }
}
