using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers: fades and notices (coroutines on game time), colours from hex text and labels.
/// </summary>
public static class utils
{
    // Takes the graphic's alpha from where it is to the target over that many seconds of game
    // time; 0 seconds sets it at once.
    static IEnumerator fade(Graphic graphic, float target, float seconds)
    {
        float start = Mathf.Clamp01(graphic.color.a);
        float passed = 0;
        while (passed < seconds)
        {
            passed += Time.deltaTime;
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, Mathf.Lerp(start, target, passed / seconds));
            yield return null;
        }
        graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, target);
    }

    public static IEnumerator FadeIn(RawImage image, float seconds)
    {
        return fade(image, 1f, seconds);
    }

    public static IEnumerator FadeOut(RawImage image, float seconds)
    {
        return fade(image, 0f, seconds);
    }

    public static IEnumerator FadeInText(Text text, float seconds)
    {
        return fade(text, 1f, seconds);
    }

    public static IEnumerator FadeOutText(Text text, float seconds)
    {
        return fade(text, 0f, seconds);
    }

    /// <summary>
    /// Shows the object and fades its graphic in over fadeseconds, keeps it for seconds, then fades
    /// it out again.
    /// </summary>
    public static IEnumerator fadeinandout(GameObject obj, float seconds, int fadeseconds)
    {
        Graphic graphic = obj.GetComponent<Graphic>();
        obj.SetActive(true);
        yield return fade(graphic, 1f, fadeseconds);
        yield return new WaitForSeconds(seconds);
        yield return fade(graphic, 0f, fadeseconds);
    }

    /// <summary>
    /// Puts the message in the text, shows it for 2 seconds, then fades it away over 1 second.
    /// </summary>
    public static IEnumerator send_notification(string message, Text text)
    {
        text.text = message;
        text.gameObject.SetActive(true);
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        yield return new WaitForSeconds(2f);
        yield return fade(text, 0f, 1f);
    }

    /// <summary>
    /// "RRGGBB", with or without '#', as a colour. Throws on text shorter than six digits or not
    /// hex; callers test it with isvalidhex first or catch.
    /// </summary>
    public static Color HexToRGBVector3(string hex)
    {
        hex = hex.TrimStart('#');
        int r = System.Convert.ToInt32(hex.Substring(0, 2), 16);
        int g = System.Convert.ToInt32(hex.Substring(2, 2), 16);
        int b = System.Convert.ToInt32(hex.Substring(4, 2), 16);
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    /// <summary>
    /// True only for '#' followed by six hex digits.
    /// </summary>
    public static bool isvalidhex(string hex)
    {
        return hex != null && Regex.IsMatch(hex, "^#[0-9A-Fa-f]{6}$");
    }

    /// <summary>
    /// Seconds as "m:ss", e.g. 75 gives "1:15".
    /// </summary>
    public static string converttimetosecandmins(int seconds)
    {
        return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Bot difficulty names: 0 easy, 1 normal, 2 hard; anything else gives "".
    /// </summary>
    public static string inttodiffstring(int difficulty)
    {
        switch (difficulty)
        {
            case 0:
                return "easy";
            case 1:
                return "normal";
            case 2:
                return "hard";
            default:
                return "";
        }
    }
}
