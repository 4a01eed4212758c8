/*
 * Sets the attached RawImage's alpha high, fades it over two seconds with utils.FadeOut at start,
 * then sets the alpha to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class mainmenufadein : MonoBehaviour
{
    private RawImage ri;

    void Start()
    {
        StartCoroutine(fadeout());
    }

    IEnumerator fadeout()
    {
        ri = GetComponent<RawImage>();
        ri.color = new Color(ri.color.r, ri.color.g, ri.color.b, 255f);
        yield return utils.FadeOut(ri, 2f);
        ri.color = new Color(ri.color.r, ri.color.g, ri.color.b, 0f);
    }
}
