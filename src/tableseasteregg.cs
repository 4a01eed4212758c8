using UnityEngine;
using UnityEngine.UI;

public class tableseasteregg : MonoBehaviour
{
    GameObject stufftoenable;


    // Start is called before the first frame update
    void Start()
    {
        stufftoenable = this.gameObject;

        // The seed is whole seconds since startup, so scenes started within the same second get
        // the same roll.
        Random.InitState((int)Time.time);
        // The integer Range excludes 50, so this is a 1 in 49 chance.
        if (Random.Range(1, 50) == 25)
        {
            stufftoenable.GetComponent<RawImage>().enabled = true;
        }
    }
}
