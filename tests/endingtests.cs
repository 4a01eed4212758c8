/*
 * Plays the ending scenes against the simulated clock: the true-ending cutscene from first contact
 * to the menu, the ending video with its two-step skip and its credits, and the scrolling credits.
 * The cutscene's nodes and effects are set to known start states, so each later assertion can see
 * them change in the order the cutscene runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class endingtests
{
    [Fact]
    public void true_ending_walks_talks_turns_the_gun_and_returns_to_the_menu()
    {
        host.reset(9);
        movement m = playerscene.build();
        GameObject ending = new GameObject("ending");
        GameObject lockwall = new GameObject("lock");
        lockwall.transform.SetParent(ending.transform);
        // The lock wall starts inactive. Contact with the ending must switch it on, record the
        // true-ending achievement and freeze the player.
        lockwall.SetActive(false);
        trueendingcutscene t = menuscene.wire(ending.AddComponent<trueendingcutscene>());
        t.player = m.gameObject;
        t.shake = m.mainCamera.gameObject.AddComponent<camerashake>();
        t.nodearr = new[] { new GameObject("node1"), new GameObject("node2") };
        t.nodearr[0].transform.position = new Vector3(1, 0, 0);
        t.nodearr[1].transform.position = new Vector3(1, 0.5f, 0);
        t.gun.SetActive(false);
        t.transitionoverlay.gameObject.SetActive(false);
        t.pressanykeytoreturntomainmenu.gameObject.SetActive(false);
        t.ambience.volume = 1;
        EngineHost.Run(4.2f);
        playerscene.enter(t, m);
        Assert.True(settingsachivmentloader.trueend(1));
        Assert.True(lockwall.activeSelf);
        Assert.False(globalvars.canmove);
        // A second contact starts nothing more.
        EngineHost.Run(0.3f);
        playerscene.enter(t, m);
        Assert.True(frames.until(() => t.messagetxt.text == "NO NO NO", 2f));
        Assert.Equal(new Vector3(1, 0, 0), m.transform.position);
        Assert.True(frames.until(() => t.messagetxt.text == "Theres no exit!", 4f));
        Assert.True(frames.until(() => t.messagetxt.text == "I AM STUCK HERE FOREVER.", 4f));
        Assert.True(frames.until(() => t.messagetxt.text == "Theres no point in existing anymore.", 4f));
        Assert.True(frames.until(() => t.scaryendgamemusic.playCount == 1, 15f));
        Assert.Equal(new Vector3(1, 0.5f, 0), m.transform.position);
        Assert.True(t.gun.activeSelf);
        // By the time the music has played once, the gun is shown and turned to 132 degrees, the
        // transition is black and the ambience is silent.
        Assert.Equal(132f, t.gun.transform.eulerAngles.z, 1);
        Assert.Equal(new Color(0, 0, 0, 1), t.transition.color);
        Assert.Equal(0f, t.ambience.volume);
        // 5.5 seconds later the music has still played only once, the return prompt is visible and
        // the overlay is clear. Space plus one second then returns to scene 1.
        EngineHost.Run(5.5f);
        Assert.Equal(1, t.scaryendgamemusic.playCount);
        Assert.True(t.pressanykeytoreturntomainmenu.gameObject.activeSelf);
        Assert.Equal(0f, t.transitionoverlay.color.a);
        EngineHost.Tap(KeyCode.Space);
        EngineHost.Run(1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    static cutscenescript video()
    {
        GameObject g = new GameObject("video");
        // The clip lasts 3 seconds, which sets when the credits appear.
        g.AddComponent<VideoPlayer>().clip = new VideoClip { length = 3 };
        cutscenescript c = menuscene.wire(g.AddComponent<cutscenescript>());
        c.credits.SetActive(false);
        c.skiptxt.gameObject.SetActive(false);
        return c;
    }

    [Fact]
    public void ending_video_skips_on_a_second_key_and_credits_roll_to_the_menu()
    {
        host.reset(3);
        cutscenescript c = video();
        EngineHost.Run(1f);
        // The first key only shows the skip prompt and stays in scene 3. The second key goes
        // straight to scene 1.
        EngineHost.Tap(KeyCode.Space);
        Assert.True(c.skiptxt.gameObject.activeSelf);
        Assert.Equal("Press any key again to skip this cutscene and the credits.", c.skiptxt.text);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        host.reset(4);
        c = video();
        // The credits are still hidden at 2.9 seconds and visible at 3.1, around the end of the
        // 3-second clip.
        EngineHost.Run(2.9f);
        Assert.False(c.credits.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(c.credits.activeSelf);
        EngineHost.Tap(KeyCode.Space);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        host.reset(4);
        creditsscript roll = new GameObject("credits").AddComponent<creditsscript>();
        roll.transform.position = new Vector3(0, 8, 0);
        EngineHost.Run(0.5f);
        // From y = 8 the roll is at 8.625 after 0.5 seconds, which is 1.25 units a second. Half a
        // second more ends in scene 1.
        Assert.Equal(8.625f, roll.transform.position.y, 2);
        EngineHost.Run(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
