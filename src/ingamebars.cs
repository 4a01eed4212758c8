/*
 * Mirrors globalvars health and stamina into two sliders every fixed step. When health is 5 or
 * less, or stamina 0.1 or less, every Image under that slider turns fully transparent and the
 * slider value is left unchanged. Once the value rises again, the images are recoloured red or
 * blue and the slider resumes tracking.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class ingamebars : MonoBehaviour
{
	public Slider healthbar;
	public Slider staminabar;

    Color defhealthbarcolr,defstaminabarcolr;
    bool invhealthbar, invstaminabar;

	void Start()
	{
        defhealthbarcolr = healthbar.gameObject.GetComponentInChildren<Image>().color;
        defstaminabarcolr = staminabar.gameObject.GetComponentInChildren<Image>().color;
        // These fixed colours replace the ones read just above, so a restored bar is always pure
        // red or pure blue.
        defhealthbarcolr = new Color(1, 0, 0, 1);//Red
        defstaminabarcolr = new Color(0, 0, 1, 1);//Blue
    }

	void FixedUpdate()
	{
        if (globalvars.health <= 5)
        {
            invhealthbar = true;
            foreach (var img in healthbar.gameObject.GetComponentsInChildren<Image>())
            {
                img.color = new Color(0f, 0f, 0f, 0);
            }
        }
		else
        {
            // The flag limits recolouring to the first frame after the bar becomes visible again.
            if (invhealthbar)
            {
                invhealthbar = false;
                foreach (var img in healthbar.gameObject.GetComponentsInChildren<Image>())
                {
                    img.color = defhealthbarcolr;
                }
            }
            healthbar.value = globalvars.health;
        }

        if (globalvars.stamina <= 0.1f)
        {
            invstaminabar = true;
            foreach (var img in staminabar.gameObject.GetComponentsInChildren<Image>())
            {
                img.color = new Color(0f, 0f, 0f, 0);
            }
        }
        else
        {
            if (invstaminabar)
            {
                invstaminabar = false;
                foreach (var img in staminabar.gameObject.GetComponentsInChildren<Image>())
                {
                    img.color = defstaminabarcolr;
                }
            }
            staminabar.value = globalvars.stamina;
		}
    }
}
