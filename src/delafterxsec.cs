using UnityEngine;

public class delafterxsec : MonoBehaviour
{
    /// <summary>
    /// Whole seconds. The object is destroyed once elapsed time exceeds this, so 0 removes it on
    /// the second frame.
    /// </summary>
    public int sec;
    private float timepassed;

    // Update is called once per frame
    void Update()
    {
        if (timepassed > sec) { Destroy(this.gameObject); }
        else { timepassed += Time.deltaTime; }
    }
}
