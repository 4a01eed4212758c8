/*
 * Tests the intro scenes that lead from build index 0 to the menu at 1, and the menu's fade-in. It
 * covers the loading effect, the typewriter screen left alone and skipped with a key, and the
 * overlay's alpha. Each case resets to its own build index and checks the scene index on either
 * side of the moment it should switch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class introtests
{
    [Fact]
    public void intro_screens_open_the_menu()
    {
        host.reset(0);
        loadeffectnew load = menuscene.wire(new GameObject("load").AddComponent<loadeffectnew>());
        // At 5.3 s the scene is still 0 and the warning is hidden; by 5.7 s the menu has loaded.
        EngineHost.Run(5.3f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(load.warning.gameObject.activeSelf);
        EngineHost.Run(0.4f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // Left alone, the menu loads 2 s after the last character.
        host.reset(0);
        typewriterload writer = menuscene.wire(new GameObject("writer").AddComponent<typewriterload>());
        writer.message = "fair warning";
        writer.pressanykey.color = new Color(1, 1, 1, 0);
        // Frames of 5 ms, as at the 200 frames a second the game asks for.
        EngineHost.Run(0.7f, 0.005f);
        // The range of 5 to 6 characters allows for the timing of one frame either way.
        Assert.InRange(writer.typewritter.text.Length, 5, 6);
        EngineHost.Run(1.0f, 0.005f);
        Assert.Equal("fair warning\n\n -", writer.typewritter.text);
        EngineHost.Run(1.7f, 0.005f);
        // 2 s after the text finished, at about 1.7 s, the switch falls between the 3.4 s and 3.7
        // s checks.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Run(0.3f, 0.005f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(globalvars.waituntilnobuttonspressed);

        // A key once the prompt has faded in skips to the menu.
        host.reset(0);
        writer = menuscene.wire(new GameObject("writer").AddComponent<typewriterload>());
        writer.message = new string('x', 60);
        writer.pressanykey.color = new Color(1, 1, 1, 0);
        EngineHost.Run(2.5f);
        // A key at 2.5 s, while the prompt is still fading in, does nothing; at 3.1 s the prompt's
        // alpha is 1, and a key loads the menu and sets waituntilnobuttonspressed.
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Run(0.6f);
        Assert.Equal(1f, writer.pressanykey.color.a);
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(globalvars.waituntilnobuttonspressed);

        host.reset(1);
        RawImage overlay = new GameObject("fade").AddComponent<RawImage>();
        overlay.gameObject.AddComponent<mainmenufadein>();
        EngineHost.Run(2.1f);
        Assert.Equal(0f, overlay.color.a);
    }
}
