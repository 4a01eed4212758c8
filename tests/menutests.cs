using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class menutests
{
    [Fact]
    public void main_menu_opens_panels_guards_locked_modes_and_plays()
    {
        host.reset(1);
        mainmenu menu = menuscene.build();
        menu.upgradeui.SetActive(true);
        EngineHost.Frame();

        menu.settingsbtn.onClick.Invoke();
        Assert.True(menu.settingsui.activeSelf);
        Assert.False(menu.upgradeui.activeSelf);

        // No recorded win: endless loads nothing and the notice fades in.
        menu.endlessmode.onClick.Invoke();
        EngineHost.Run(1.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(menu.notificationtxt.color.a > 0.9f);

        // The first play goes to the tutorial (8) and records the warning as seen.
        menu.playbtn.onClick.Invoke();
        EngineHost.Run(1f);
        Assert.Equal(8, SceneManager.GetActiveScene().buildIndex);
        Assert.True(PlayerPrefs.HasKey("playwarn"));
    }
}
