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
    /// Run with StartCoroutine. Each frame offsets the camera by up to magnitude on X and Y.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        float elapsedTime = 0.0f;

        while (elapsedTime < duration)
        {
            float shakeingX = UnityEngine.Random.Range(-1f, 1f) * magnitude;
            float shakingY = UnityEngine.Random.Range(-1f, 1f) * magnitude;

            // The offset is added to the current position, so each frame builds on the previous
            // frame's position.
            this.transform.localPosition = new Vector3(CamTransform.transform.position.x + shakeingX, CamTransform.transform.position.y + shakingY, CamTransform.transform.position.z);

            elapsedTime += Time.deltaTime;

            yield return null;
        }
        // Only in build index 2 is movement turned back on when the shake ends.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2) { globalvars.canmove = true; }
    }
}
