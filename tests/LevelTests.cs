/*
 * Checks level flow: the opening sequence, waves and their counters, the completion and failure
 * panels, objective triggers, revival rewards and the pause menu. Tests set static flags or
 * PlayerPrefs, drive the scene with Do commands and timed waits, then read texts, active objects,
 * Time.timeScale and ObjectivesManager.objectiveCounter. Many waits are split so that one lands
 * just before a timed change and the next just after it, which pins the change down to a short
 * window.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    [Fact]
    public void LevelStartsWithFadeTypedDialogueAndWaveOne()
    {
        // Both static flags are set true first, so loading the level must be what resets them to
        // false.
        ObjectivesManager.levelFailed = GameConstants.shouted = true;
        Level(1);
        Assert.False(ObjectivesManager.levelFailed || GameConstants.shouted);
        Assert.True(On("Level1"));
        Assert.Equal(Get("StartPoint").transform.position, Get("Player").transform.position);
        // The single drawn GUI is the fade. It is fully opaque at the start and below full alpha
        // by 2.5 s.
        Assert.Equal(1f, GUI.drawn.Single().color.a);
        Do("wait 2.5");
        Assert.True(GUI.drawn.Single().color.a < 1);
        Assert.True(Get<UnityEngine.UI.Image>("ObjectiveImage1").enabled);
        Do("wait 3");
        Assert.StartsWith("The dead have reached", Text("ObjectiveDialogue"));
        Assert.True(Logged("Sound: typing"));
        // Closing the typed dialogue starts wave one. It sets the objective text and a wave banner
        // that is gone within 2 s.
        Do("click OKButton OffThisObject");
        Assert.False(On("ObjectiveDialogue"));
        Assert.Equal(("Kill zombies and survive", "Wave 1!"), (Text("CurrentObjective"), Text("WaveText")));
        Assert.True(On("Wave1"));
        Do("wait 2");
        Assert.False(On("WaveDialogue"));
    }

    [Fact]
    public void ThreeWavesCompleteLevelOneAndTheRateUsPanelLeadsToTheCompletePanel()
    {
        WaveOne(1);
        // Killing both wave-one enemies shows the completed text. Wave 2 starts between 4.8 and
        // 5.1 s later.
        Do("hit Zombie11 100", "hit Zombie12 100");
        Assert.Equal("Wave Completed!", Text("WaveText"));
        Do("wait 4.8");
        Assert.False(On("Wave2"));
        Do("wait 0.3");
        Assert.Equal("Wave 2!", Text("WaveText"));
        Do("hit Zombie21 100", "hit Raptor22 100", "wait 5.2");
        Assert.Equal("Final Wave!", Text("WaveText"));
        // Clearing the final wave saves one completed level within 0.1 s. The rate panel waits
        // until between 3.8 and 4.1 s and then sets the time scale to 0.
        Do("hit Zombie31 100", "hit Brute32 100", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedLevels"));
        Do("wait 3.7");
        Assert.False(On("RateUsPanel"));
        Do("wait 0.3");
        Assert.True(On("RateUsPanel") && Logged("Sound: level_complete"));
        Assert.Equal(0, Time.timeScale);
        // Closing the rate panel with true opens the completion panel and sets rateUsPanelShowed.
        Do("click LevelManager DisableRateUsPanal true");
        Assert.True(On("LevelCompletePanel") && GameConstants.rateUsPanelShowed);
    }

    [Fact]
    public void LevelFiveRunsFourWavesAFadeAndTheFinalWaveThenShowsTheNextLevelImage()
    {
        WaveOne(5);
        // These values are preset so the end of level five can be shown to leave the rate flag and
        // CompletedLevels alone.
        GameConstants.rateUsPanelShowed = true;
        PlayerPrefs.SetInt("CompletedLevels", 9);
        var waves = new[] { ("Zombie11", "Zombie12"), ("Zombie21", "Raptor22"), ("Zombie31", "Zombie32"), ("Zombie41", "Raptor42") };
        // Each wave of two kills adds 2 to the counter, and wave 4 follows 5.1 s after each clear.
        foreach (var (a, b) in waves.Take(3)) Do($"hit {a} 100", $"hit {b} 100", "wait 5.1");
        Assert.Equal(("Wave 4!", 8), (Text("WaveText"), ObjectivesManager.objectiveCounter));
        Do("hit Zombie41 100", "hit Raptor42 100", "wait 3.1");
        Assert.Equal(10, ObjectivesManager.objectiveCounter);
        // Two more seconds bring a separate final wave with the scripted dino and the door
        // objective.
        Do("wait 2");
        Assert.True(On("FinalWave") && On("ScriptedDino"));
        Assert.Equal(("Final Wave!", "Hit the door to break it"), (Text("WaveText"), Text("CurrentObjective")));
        // Level five ends on the next level image instead of the completion or rate panels, and
        // CompletedLevels stays at 9.
        Do("hit Zombie51 100", "hit Brute52 100", "wait 4.1");
        Assert.True(On("NextLevelImage"));
        Assert.False(On("LevelCompletePanel") || On("RateUsPanel"));
        Assert.Equal(9, PlayerPrefs.GetInt("CompletedLevels"));
    }

    [Fact]
    public void DestinationCountsOncePer3sAndObjectButtonsOncePerActivation()
    {
        Level(0);
        // Re-entering the destination 2.5 s after the first count adds nothing. Re-entering 0.5 s
        // later, at 3 s in total, counts again and makes 2.
        Do("move Player 0 0 -40", "move Player 0 0 0", "wait 2.5", "move Player 0 0 -40");
        Assert.Equal(1, ObjectivesManager.objectiveCounter);
        Do("move Player 0 0 0", "wait 0.5", "move Player 0 0 -40");
        Assert.Equal(2, ObjectivesManager.objectiveCounter);
        // At -60 the objective trigger counts once and disappears.
        Do("move Player 0 0 -60");
        Assert.Equal(3, ObjectivesManager.objectiveCounter);
        Assert.False(On("ObjectiveTrigger"));
        var ok = Get<ObjectivesManager>("ObjectivesManager").controlsManager;
        ok.UnHideObjectiveDialogue();
        var button = Get<OffObject>("OKButton");
        // The second call in the same activation adds nothing. After reactivation, OffThisObject1
        // counts again.
        button.OffThisObject();
        button.OffThisObject();
        Assert.Equal(4, ObjectivesManager.objectiveCounter);
        button.gameObject.SetActive(true);
        button.OffThisObject1();
        Assert.Equal(5, ObjectivesManager.objectiveCounter);
    }

    [Fact]
    public void DisableThisGameObjectHidesAfterItsDelayOrOnThePlayersTouch()
    {
        Level(0);
        // TutorialHint is still on at 3.9 s and off by 4.1 s. Touching -11 0 0 removes the
        // Barrier.
        Do("wait 3.9");
        Assert.True(On("TutorialHint"));
        Do("wait 0.2", "move Player -11 0 0");
        Assert.False(On("TutorialHint") || On("Barrier"));
    }

    [Fact]
    public void FirstDeathOffersReviveAndTheSecondFailsTheLevel()
    {
        WaveOne(1);
        // 30 then 100 damage kills the player. The first death pauses time and swaps the HUD and
        // pause button for the game over panel.
        Do("move Player 3 0 3", "hit Player 30", "hit Player 100");
        Assert.Equal(0, Time.timeScale);
        Assert.True(On("GameOverPanel"));
        Assert.False(On("HUD") || On("PauseButton"));
        // Reward 0 revives the player: time runs again, health is full, and the player is placed
        // at the start or respawn point.
        Do("click ObjectivesManager ShowRewardedVideoToGetReward 0");
        Assert.Equal((1f, 100f), (Time.timeScale, Get<FPSPlayer>("Player").hitPoints));
        Assert.Contains(Get("Player").transform.position, new[] { Get("StartPoint"), Get("RespawnPoint") }.Select(g => g.transform.position));
        Assert.True(On("HUD") && On("PauseButton") && !On("GameOverPanel"));
        // A second death goes straight to the failed panel.
        Do("hit Player 100");
        Assert.True(On("LevelFailedPanel") && Logged("Sound: level_failed"));
        Assert.False(On("GameOverPanel"));
    }

    [Fact]
    public void AmmoRewardFillsSlotsFromOneAndDecliningOrADeviceWithNoAdEndsIt()
    {
        WaveOne(1);
        // With every weapon emptied, reward 1 refills the pistol to 60, the rifle to 90 and the
        // shotgun to 16. The knife stays at 0.
        foreach (var w in new[] { "Knife", "Pistol", "Rifle", "Shotgun" }) Get<WeaponBehavior>(w).ammo = 0;
        Do("click ObjectivesManager ShowRewardedVideoToGetReward 1");
        Assert.Equal(new[] { 0, 60, 90, 16 }, new[] { "Knife", "Pistol", "Rifle", "Shotgun" }.Select(w => Get<WeaponBehavior>(w).ammo));
        // On Android, reward 0 shows NoVideoAvailable and leaves the player at 0 hit points until
        // MakeLevelFail ends the level.
        Application.platform = RuntimePlatform.Android;
        Do("hit Player 100", "click ObjectivesManager ShowRewardedVideoToGetReward 0");
        Assert.True(On("NoVideoAvailable"));
        Assert.Equal(0f, Get<FPSPlayer>("Player").hitPoints);
        Do("click ObjectivesManager MakeLevelFail");
        Assert.True(On("LevelFailedPanel"));
    }

    [Fact]
    public void PauseMenuPausesResumesRestartsAndLeaves()
    {
        Level(1);
        Do("click GameManager Pause");
        Assert.True(Time.timeScale == 0 && On("PausePanel") && !On("GameplayMusic"));
        Do("click GameManager Resume");
        Assert.True(Time.timeScale == 1 && !On("PausePanel") && On("GameplayMusic"));
        // hookLoadRateUs opens exactly one address and hookNextLevel moves on to Level2. The
        // restart then stays on Level2 and logs it.
        Do("click GameManager hookLoadRateUs", "click GameManager hookNextLevel");
        Assert.True(On("Level2") && Application.openedURLs.Count == 1);
        Do("click GameManager RestartForPause");
        Assert.True(On("Level2") && Logged("Level Restarted2"));
        Do("click GameManager LoadMainMenuForPause");
        Assert.Equal(2, Scene);
    }
}
