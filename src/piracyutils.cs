/*
 * Answers the disc check that loadeffectnew uses; it returns true on every call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class piracyutils : MonoBehaviour
{
    public static bool isrunningoncd()
    {
        return true;
    }
}
