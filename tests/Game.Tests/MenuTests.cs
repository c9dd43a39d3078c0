using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 1-4 and 21-23 in the menu: the cinematic, the main menu, the compendium, settings, cheats, music, UI feedback.
    public class MenuTests : PlayTest
    {
        [Fact]
        public void OpeningCinematicSkipsToTheMenu()
        {
            Assert.Contains("video Cinematic", Screen);
            Do("key Space");
            Assert.Equal("Menu", EngineHost.ActiveScene);
            Assert.Contains("music: menuSound", Screen);
        }

        [Fact]
        public void OpeningCinematicEndsByItself()
        {
            Do("wait 2.5");
            Assert.Equal("Intro", EngineHost.ActiveScene);
            Do("wait 1");
            Assert.Equal("Menu", EngineHost.ActiveScene);
        }

        [Fact]
        public void CreditsScrollAndSkipThenPlayOpensTheUpgradeScene()
        {
            Do("key Space", "click CreditsScene", "wait 3");
            Assert.True(Find("creditsText").transform.localPosition.y > 250f);
            Do("key Escape");
            Assert.False(Active("creditsPanel"));
            Do("click GoToPlay");
            Assert.Equal("UpgradeScene", EngineHost.ActiveScene);
        }

        [Fact]
        public void QuitEndsTheGame()
        {
            Do("key Space", "click QuitGame");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void CompendiumGridShowsUnlockedAndLockedEntries()
        {
            Do("key Space", "click OpenCompendium", "click ShowCategory2", "key RightArrow", "key Return");
            Assert.Equal("Nopperabo", Text("infoNameText"));
            Do("key LeftArrow", "key DownArrow", "key Return");
            Assert.Equal("???", Text("infoNameText"));
            Assert.Equal("hidden", Sprite("infoImage"));
        }

        [Fact]
        public void SettingsAreKeptForTheNextStart()
        {
            Do("key Space", "click OpenSettings", "set fullscreenToggle false", "set resolutionDropdown 1", "set volumeSlider 0.5", "set qualityDropdown 0", "click CloseSettings");
            PlayerPrefs.Save();
            EngineHost.Reset();
            Player.Session.Start();
            Do("key Space", "click OpenSettings");
            string screen = Screen;
            Assert.Contains("resolutionDropdown: 1 1600 x 900", screen);
            Assert.Contains("qualityDropdown: 0 Low", screen);
            Assert.Contains("volumeSlider: 0.5 / 1", screen);
            Assert.Contains("fullscreenToggle: False", screen);
        }

        [Fact]
        public void CheatsUnlockEverythingAndWipeTheSave()
        {
            Do("key Space", "key LeftShift+U");
            Assert.Equal(999999, PlayerPrefs.GetInt("TotalCoins"));
            Do("click OpenCompendium", "click ShowCategory3", "key Return");
            Assert.Equal("Oni Mask", Text("infoNameText"));
            Do("key LeftShift+R");
            Assert.False(PlayerPrefs.HasKey("TotalCoins"));
            Assert.Equal("Menu", EngineHost.ActiveScene);
            Do("key LeftShift+P");
            Assert.Equal(999999, PlayerPrefs.GetInt("TotalCoins"));
        }

        [Fact]
        public void ButtonsGrowOnHoverAndFocusReturnsWhenAPanelCloses()
        {
            Do("key Space", "hover CreditsScene", "wait 0.5");
            Assert.True(Find("CreditsScene").transform.localScale.x > 1.05f);
            Do("leave CreditsScene", "wait 0.5");
            Assert.Equal(1f, Find("CreditsScene").transform.localScale.x, 2);
            Do("click OpenSettings", "click CloseSettings");
            Assert.Contains("selected Canvas/MainMenu/OpenSettings", Screen);
            Do("click OpenCompendium", "wait 0.5");
            Assert.Equal(0.8f, Get<UnityEngine.UI.Image>("gridContent/Slot(Clone)").color.r, 2);
        }
    }
}
