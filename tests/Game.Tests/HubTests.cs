/*
 * Plays the hub scene the way a user would, through Host. Each test clicks tabs, popup close
 * buttons, the overlay or Play, then checks which objects Host.Find still returns. The constructor
 * loads scene 0 and runs one 1/60 s frame, so every test starts on the hub with the home tab
 * pressed. AssertPressed checks all five tabs: the named one is non-interactable with on sprites,
 * and every other one shows off sprites. Shop, mission and leaderboard open a coming-soon popup
 * and settings open their own; closing either puts the pressed state back on home.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hub (scene 0) used as a player would: tabs, popups, Play.</summary>
public class HubTests : SceneTest
{
    public HubTests()
    {
        Host.LoadScene(0);
        Host.Run(1f / 60);
    }

    static bool Shown(string name) => Host.Find(name) != null;

    /// <summary>A pressed tab cannot be clicked and shows the on sprites; the others are off.</summary>
    static void AssertPressed(string pressed)
    {
        foreach (string tab in new[] { "HomeTab", "ShopTab", "MissionTab", "LeaderBoardTab", "SettingTab" })
        {
            bool on = tab == pressed;
            Assert.Equal(!on, Host.Find(tab).GetComponent<Button>().interactable);
            // The frames share the TabOn and TabOff sprites, while each icon sprite is named after
            // its tab, e.g. MissionTabIconOn.
            Assert.Equal(on ? "TabOn" : "TabOff", Host.Find(tab + "Frame").GetComponent<Image>().sprite.name);
            Assert.Equal(tab + (on ? "IconOn" : "IconOff"), Host.Find(tab + "Icon").GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void TabsShowWhichIsPressed()
    {
        AssertPressed("HomeTab");
        // Clicking the pressed tab reports false, which matches its button being non-interactable.
        Assert.False(Host.Click("HomeTab"));
        Assert.True(Host.Click("MissionTab"));
        AssertPressed("MissionTab");
        Assert.True(Shown("Home"));
    }

    [Fact]
    public void ComingSoonClosesByButtonOrOverlay()
    {
        foreach (string tab in new[] { "ShopTab", "MissionTab", "LeaderBoardTab" })
        {
            foreach (string close in new[] { "ComingSoonClose", "Block" })
            {
                Assert.True(Host.Click(tab));
                Assert.True(Shown("ComingSoon") && Shown("Block"));
                AssertPressed(tab);
                Assert.True(Host.Click(close));
                Assert.False(Shown("ComingSoon") || Shown("Block"));
                AssertPressed("HomeTab");
                Assert.True(Shown("Home"));
            }
        }
    }

    [Fact]
    public void SettingsShowOverOverlayAndCloseToLastTab()
    {
        // The coming-soon panel gives the overlay a listener; closing it must take that away.
        Assert.True(Host.Click("ShopTab"));
        Assert.True(Host.Click("ComingSoonClose"));
        Assert.True(Host.Click("SettingTab"));
        Assert.True(Shown("Setting") && Shown("Block") && Shown("SoundOption"));
        // Settings show the sound option without the music option.
        Assert.False(Shown("MusicOption"));
        AssertPressed("SettingTab");
        // The overlay behind the settings does not close them.
        Host.Click("Block");
        Assert.True(Shown("Setting") && Shown("Block"));
        Assert.True(Host.Click("SettingClose"));
        Assert.False(Shown("Setting") || Shown("Block"));
        AssertPressed("HomeTab");
        Assert.True(Shown("Home"));
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        Assert.True(Host.Click("Play"));
        Host.Run(2f / 60);
        // Two frames after Play the hub's tab bar is gone and the game's controller and playing
        // panel are there.
        Assert.Null(Host.Find("TabBar"));
        Assert.NotNull(Object.FindObjectOfType<GameController>());
        Assert.True(Shown("PlayingPanel"));
    }
}
