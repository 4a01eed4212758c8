/*
 * Keeps a label showing the difficulty name for the slider's current value, truncating it to int
 * and passing it through utils.inttodiffstring.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class bot_difficulty_selector : MonoBehaviour
{
    public Text difficulty_text;
    public Slider diffslider;

    void Start()
    {
        diffslider.onValueChanged.AddListener(delegate (float value) { onevent(value); });

        // The label is set once here because the listener only fires when the value changes.
        difficulty_text.text = "Selected difficulty : " + utils.inttodiffstring((int)diffslider.value);
    }
    void onevent(float value)
    {
        difficulty_text.text = "Selected difficulty : " + utils.inttodiffstring((int)value);
    }
}
