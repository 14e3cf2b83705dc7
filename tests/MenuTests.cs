/*
 * Covers the menu scenes: splash, main menu, options, sound, exit, links, level selection and the
 * loading screen. Start loads a scene by index or name. Scene 0 is the splash, 2 the main menu, 3
 * level selection and 4 the gameplay scene reached through loading. Results are read from
 * PlayerPrefs, AdsManager.Instance.screen, engine settings, logged lines, opened addresses and
 * active objects, so tests that change PlayerPrefs often reload a scene to make it read them
 * again.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void SplashPlaysTheMovieThenOpensTheMainMenu()
    {
        Commands.Start("0");
        // The splash is recorded as the current ads screen while the movie plays. The switch to
        // MainMenu and scene 2 comes later.
        Assert.Equal(CurrentScreen.Splash, AdsManager.Instance.screen);
        Assert.True(Logged("Movie: splash.mp4"));
        Assert.True(Until(() => AdsManager.Instance.screen == CurrentScreen.MainMenu) && Scene == 2);
    }

    [Fact]
    public void MainMenuAppliesFirstRunPrefsAndShowsInfoOncePerSession()
    {
        Start("2");
        // A first run writes defaults of no completed levels, quality and resolution 0 and volume
        // 1. It applies them as quality 0, 854 by 480 and full listener volume.
        Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { "CompletedLevels", "QualityLevel", "ResolutionLevel", "Volume" }.Select(PlayerPrefs.GetInt));
        Assert.Equal((0, 854, 480, 1f), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height, AudioListener.volume));
        Assert.True(Get<UnityEngine.UI.Image>("SoundOnIcon").enabled);
        // The info panel is hidden at first and opens after 1 s. Once it is hidden, reloading the
        // menu does not show it again.
        Assert.False(On("InfoPanel"));
        Do("wait 1");
        Assert.True(On("InfoPanel"));
        Do("click MainMenuManager HideInfoPanel", "load 2", "wait 2");
        Assert.False(On("InfoPanel"));
    }

    [Fact]
    public void RemoveAdsHidesItsButtonAndTheFirstVisitAdShowsOnce()
    {
        Start("0");
        Assert.True(On("RemoveAdsButton"));
        Assert.False(Logged("interstitial 0"));
        // With MainMenuAdd set and RemoveAds saved, two menu loads hide the button but log
        // interstitial 0 only once.
        GameConstants.MainMenuAdd = true;
        PlayerPrefs.SetInt("RemoveAds", 1);
        Do("load 2", "load 2");
        Assert.False(On("RemoveAdsButton"));
        Assert.Single(Host.Lines, l => l.Contains("interstitial 0"));
    }

    [Fact]
    public void OptionsSetQualityAndResolutionWithOneTickAndSaveThem()
    {
        Start("2");
        // Option indices map to engine values: quality 1 to level 3, quality 2 to 5 and quality 0
        // to 0. Resolution 2 gives 1280 by 800 and resolution 1 gives 1024 by 600. Only the chosen
        // tick is shown, and the indices, not the engine values, are saved.
        Do("click MainMenuManager ShowOptionsPanel", "click MainMenuManager SetQuality 1", "click MainMenuManager SetResolution 2");
        Assert.Equal((3, 1280, 800), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height));
        Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(i => Get<UnityEngine.UI.Image>("QualityTick" + i).enabled));
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => Get<UnityEngine.UI.Image>("ResolutionTick" + i).enabled));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("QualityLevel"), PlayerPrefs.GetInt("ResolutionLevel")));
        Do("click MainMenuManager SetQuality 2", "click MainMenuManager SetResolution 1");
        Assert.Equal((5, 1024, 600), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height));
        Do("click MainMenuManager SetQuality 0");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Do("click MainMenuManager HideOptionsPanel");
        Assert.False(On("OptionsPanel"));
    }

    [Fact]
    public void SoundToggleFlipsPrefListenerAndIconsInEveryScene()
    {
        Start("2");
        // The toggle writes 0 to Volume, silences the listener and swaps the icons.
        Do("click MainMenuManager ToggleVolume");
        Assert.Equal((0, 0f, true, false), (PlayerPrefs.GetInt("Volume"), AudioListener.volume,
            Get<UnityEngine.UI.Image>("SoundOffIcon").enabled, Get<UnityEngine.UI.Image>("SoundOnIcon").enabled));
        // The volume is forced back to 1, so loading scene 3 must reapply the saved 0.
        AudioListener.volume = 1;
        Do("load 3");
        Assert.Equal(0f, AudioListener.volume);
        // In scene 4 the SoundManager toggle restores 1 and swaps the icons back.
        Do("load 4", "click SoundManager ToggleVolume");
        Assert.Equal((1, 1f, false, true), (PlayerPrefs.GetInt("Volume"), AudioListener.volume,
            Get<UnityEngine.UI.Image>("SoundOffIcon").enabled, Get<UnityEngine.UI.Image>("SoundOnIcon").enabled));
    }

    [Fact]
    public void EscapeShowsTheExitPanelAndExitQuits()
    {
        Start("0");
        // Escape on the splash opens the exit panel, logs interstitial 1 and an Exit stat, and
        // switches the ads screen to Exit.
        Do("key Escape");
        Assert.True(On("ExitPanel"));
        Assert.True(Logged("interstitial 1") && Logged("Stat: Exit"));
        Assert.Equal(CurrentScreen.Exit, AdsManager.Instance.screen);
        Do("click MainMenuManager HideExitPanel");
        Assert.False(On("ExitPanel"));
        Do("click MainMenuManager ExitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void InfoRateUsAndLinksOpenTheirAddresses()
    {
        Start("0");
        // The 1.2 s wait lets the info panel open before the rate panel, so both are on together.
        Do("wait 1.2", "click MainMenuManager ShowRateUsPanel");
        Assert.True(On("RateUsPanel") && On("InfoPanel"));
        // RateUs and HideInfoPanel close their panels. RateUs and the four link methods each open
        // one address, recorded in call order.
        Do("click MainMenuManager RateUs", "click MainMenuManager HideInfoPanel", "click MainMenuManager MoreApps",
           "click MainMenuManager OpenFacebookLink", "click MainMenuManager OpenGoogleLink", "click MainMenuManager OpenYoutubeLink");
        Assert.False(On("RateUsPanel") || On("InfoPanel"));
        Assert.Equal(new[] { "https://store.example/app/rate", "https://store.example/developer/apps", "https://social.example/facebook/studio-page",
            "https://social.example/google/studio-page", "https://social.example/youtube/studio-channel" }, Application.openedURLs);
    }

    [Fact]
    public void NewGameContinueAndAcceptedWarningLoadTheirLevel()
    {
        Start("2");
        Do("click MainMenuManager NewGame");
        Assert.True(Until(() => On("Level1")));
        // With 3 completed levels, Continue loads Level4, one past the last completed.
        PlayerPrefs.SetInt("CompletedLevels", 3);
        Do("load 2", "click MainMenuManager Continue");
        Assert.True(Until(() => On("Level4")));
        // Once StoryStarted is set, NewGame stays on the menu even after 6 s. Accepting the
        // warning loads Level1 and resets both prefs to 0.
        PlayerPrefs.SetInt("StoryStarted", 1);
        Do("load 2", "click MainMenuManager NewGame", "wait 6");
        Assert.Equal(2, Scene);
        Do("click MainMenuManager AcceptNewGameWarning");
        Assert.True(Until(() => On("Level1")));
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("CompletedLevels"), PlayerPrefs.GetInt("StoryStarted")));
    }

    [Fact]
    public void ContinueReplaysTheLastLevelAndKeepsALevelAboveIt()
    {
        Start("2");
        // Five completed levels make Continue replay Level5 instead of a sixth, and no error is
        // logged.
        PlayerPrefs.SetInt("CompletedLevels", 5);
        Do("click MainMenuManager Continue");
        Assert.True(Until(() => On("Level5")));
        Assert.False(Logged("ERROR"));
        Start("2");
        // A selected level of 3, below the 6 completed, is left unchanged by Continue.
        GameConstants.selectedLevel = 3;
        PlayerPrefs.SetInt("CompletedLevels", 6);
        Do("click MainMenuManager Continue");
        Assert.Equal(3, GameConstants.selectedLevel);
    }

    [Fact]
    public void PurchasesAnswerUnpaidAndAdsStayOn()
    {
        Start("2");
        // Buying and restoring both end unpaid. After a reload, ads stay on and the button
        // remains.
        Do("click MainMenuManager BuyProduct remove_ads", "click MainMenuManager RestorePurchases", "load 2");
        Assert.True(Logged("Purchase remove_ads: not paid"));
        Assert.False(GameConstants.adsRemoved);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(On("RemoveAdsButton"));
    }

    [Fact]
    public void ChaptersOpensLevelSelection()
    {
        Start("2");
        Do("click MainMenuManager Chapters");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void LevelSelectionUnlocksSelectsPlaysAndGoesBack()
    {
        Start("3");
        // The pref is set after the first load, so the scene is loaded again to read it. Two
        // completed levels unlock levels 1 to 3.
        PlayerPrefs.SetInt("CompletedLevels", 2);
        Do("load 3");
        Assert.Equal(new[] { true, true, true, false, false }, new[] { 1, 2, 3, 4, 5 }.Select(i => On("Unlocked" + i)));
        // Selecting 3 and then 2 leaves only Play2 shown, so each selection replaces the last.
        Do("click LevelSelectionManager LevelSelected 3", "click LevelSelectionManager LevelSelected 2");
        Assert.True(On("Play2") && !On("Play3"));
        Do("click LevelSelectionManager LoadGamePlay");
        Assert.True(Until(() => On("Level2")));
        // Escape and BackToMainMenu both return to scene 2.
        Do("load 3", "key Escape");
        Assert.True(Until(() => Scene == 2));
        Do("load 3", "click LevelSelectionManager BackToMainMenu");
        Assert.True(Until(() => Scene == 2));
        // Five completed levels unlock all five buttons.
        PlayerPrefs.SetInt("CompletedLevels", 5);
        Do("load 3");
        Assert.Equal(new[] { true, true, true, true, true }, new[] { 1, 2, 3, 4, 5 }.Select(i => On("Unlocked" + i)));
    }

    [Fact]
    public void LoadingEasesTheBarStopsMenuMusicAndAnimatesTheDino()
    {
        Start("2");
        Do("click MainMenuManager Chapters");
        // Exactly one MenuMusic carries into level selection. The line count is saved so that only
        // stop messages from this load are counted.
        Assert.Single(Host.Live(), g => g.name == "MenuMusic");
        int from = Host.Lines.Count;
        Do("click LevelSelectionManager LoadGamePlay");
        // The dino sprite changes within 0.5 s, by which time the bar is between 1 and 30.
        var sprite = Get<UnityEngine.UI.Image>("LoadingDino").sprite;
        Do("wait 0.5");
        Assert.NotEqual(sprite, Get<UnityEngine.UI.Image>("LoadingDino").sprite);
        float early = Get<UnityEngine.UI.Slider>("LoadingImage").value;
        Assert.InRange(early, 1, 30);
        Do("touch");
        Assert.True(On("LoadingText"));
        // The roar is logged by 3 s. By 4 s the bar is between 85 and 100 and the menu music has
        // stopped exactly once, and scene 4 follows within 1.
        Do("wait 3");
        Assert.True(Logged("Sound: dino_roar"));
        Do("wait 1");
        Assert.InRange(Get<UnityEngine.UI.Slider>("LoadingImage").value, 85, 100);
        Assert.False(On("MenuMusic"));
        Assert.Single(Host.Lines.Skip(from), l => l == "Sound stopped: menu_music");
        Assert.True(Until(() => Scene == 4, 1));
    }

    [Fact]
    public void MenuMusicRemovesItselfInTheGameplayScene()
    {
        Start("2");
        Do("click MainMenuManager NewGame");
        // MenuMusic still exists when scene 4 arrives and is gone 3 s later.
        Assert.True(Until(() => Scene == 4) && On("MenuMusic"));
        Do("wait 3");
        Assert.False(On("MenuMusic"));
    }
}
