/*
 * Every 0.2 seconds, makes a blood overlay more opaque as globalvars.health falls. Unless the
 * heart_sfx setting has turned the heartbeat off, it also sets the heartbeat volume to that same
 * opacity and stops the heartbeat on death.
 */
using UnityEngine;
using UnityEngine.UI;

public class statsupdater : MonoBehaviour
{
    Text staminacounter;
    Text healthcounter;

    public AudioSource heartbeat;

    public RawImage bloodoverlay;

    bool disabled;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("heart_sfx") == 1)
        {
            heartbeat.volume = 0f;
            disabled = true;
        }
    }

    float timer;

    void Update()
    {
        // Limits the work to about five updates per second, and timer is reset after each one.
        if (timer < 0.2f)
        {
            timer += Time.deltaTime;
            return;
        }

        if (disabled)
        {
            // With the sound off, alpha is (255 - health*255/100)/255, so health 60 gives 102/255,
            // about 0.4. This path skips the death check.
            bloodoverlay.color = new Color(bloodoverlay.color.r, bloodoverlay.color.g, bloodoverlay.color.b, (255 - ((globalvars.health * 255) / 100)) / 255f);
            timer = 0f;
            return;
        }

        if (globalvars.dead)
        {
            heartbeat.Stop();
            return;
        }
        // Health 25 gives alpha 0.75, clamped to 0 to 1, and the heartbeat volume follows it.
        float alpha = Mathf.Clamp01((100 - globalvars.health) / 100f);
        bloodoverlay.color = new Color(bloodoverlay.color.r, bloodoverlay.color.g, bloodoverlay.color.b, alpha);

        heartbeat.volume = alpha;

        timer = 0f;


    }
}
