/*
 * Fades child sprites by their distance to the player: alpha is 1 at the player and 0 at max or
 * beyond. On quality setting 2, Start gives each sprite a fixed faint alpha instead, and
 * FixedUpdate returns at once.
 */
using UnityEngine;

public class fadeinoutbasedondistance : MonoBehaviour
{
    public float max = 2f;
    SpriteRenderer[] sprites;

    public GameObject player;
    int optimcount = 0;
    bool islowqual = false;
    public bool lowvis;
    void Start()
    {
        islowqual = PlayerPrefs.GetInt("qualitytype", 1) == 2 ? true : false;


        sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();

		if (islowqual == true)
        {
            UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
			// Build indices 12 to 15 get alpha 0.2 and other scenes get 0.05.
			if (scene.buildIndex == 12 || UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 13 || UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 14 || UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 15)
			{
                foreach (var sprite in sprites)
                {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.2f);
                }
            }
            else
            {
                foreach (var sprite in sprites)
                {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.05f);
                }
            }

            return;
		}

		foreach (var sprite in sprites)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
		}

	}

	private void FixedUpdate()
	{
        if (islowqual) { return; }
		foreach (var sprite in sprites)
		{
			// optimcount rises by one for each visible sprite within 0.5 of the player. Once it
			// passes 20, it resets and the step ends, so the remaining sprites keep their alpha
			// until a later step.
			if (optimcount > 20)
			{
				optimcount = 0;
				Debug.Log("optimcount hit");
				return;
			}

			if (sprite.isVisible)
			{




				float dist = Vector2.Distance(sprite.transform.position, player.transform.position);

				if (dist < 0.5f)
				{
					optimcount += 1;
				}

				// With max 2, a distance of 0.5 gives t 0.25 and alpha 0.75. A distance of 3
				// clamps t to 1, giving alpha 0.
				float t = Mathf.Clamp01(dist / max);

				// lowvis sets a floor of 0.1 on t, so alpha never goes above 0.9.
				if (lowvis == true) { t = Mathf.Clamp(t , 0.1f, 1f); }
				Color newColor = sprite.color;
				newColor.a = 1f - t;
				sprite.color = newColor;
			}
		}
	}
}
