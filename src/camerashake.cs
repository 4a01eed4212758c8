using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class camerashake : MonoBehaviour
{
    private Transform CamTransform;

    private void Start()
    {
        CamTransform = GetComponent<Transform>();
    }
    /// <summary>
    /// Run with StartCoroutine. Each frame offsets the camera by up to magnitude on X and Y from
    /// where it would otherwise be.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        float elapsedTime = 0.0f;
        Vector3 lastoffset = Vector3.zero;

        while (elapsedTime < duration)
        {
            float shakeingX = UnityEngine.Random.Range(-1f, 1f) * magnitude;
            float shakingY = UnityEngine.Random.Range(-1f, 1f) * magnitude;

            // Each frame's offset replaces the previous frame's, so the camera stays around where it
            // is (and may follow a target meanwhile) instead of wandering off.
            Vector3 offset = new Vector3(shakeingX, shakingY, 0f);
            CamTransform.localPosition += offset - lastoffset;
            lastoffset = offset;

            elapsedTime += Time.deltaTime;

            yield return null;
        }
        // The last offset is taken back, so the camera ends where the shake found it.
        CamTransform.localPosition -= lastoffset;
        // Only in build index 2 is movement turned back on when the shake ends.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2) { globalvars.canmove = true; }
    }
}
