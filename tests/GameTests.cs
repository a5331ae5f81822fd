using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scenes as the example builds them: a button press is a call of its public
/// method, and triggers and collisions come through SendMessage.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects console output, so the tests can find the ad and open lines.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    // A fresh run with these saved values, in the named scene after its first frame.
    void Open(string scene, params (string key, int value)[] prefs)
    {
        // Every reset below matters because the engine's state is static and the last test may
        // have left any of it changed.
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Engine.quit = false;
        // The tests don't run Main, so they hand Build to the engine themselves.
        Engine.sceneLoader = Scenes.Build;
        Load(scene);
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame: the flush builds the scene and its scripts' Start runs.
        Engine.Run(0);
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static bool Lock(int level) => Scenes.levels.Levels[level].transform.GetChild(1).gameObject.activeSelf;
    /// <summary>
    /// A fresh object with that tag, as a track trigger would be.
    /// </summary>
    static void Cross(GameObject car, string tag) => car.SendMessage("OnTriggerEnter", new GameObject(tag) { tag = tag }.AddComponent<Collider>());

    [Fact]
    public void MenuStartTurnsSoundAndTimeOnAndSplashCallHidesTheSplash()
    {
        // Build makes nothing for this scene, so it serves as a place to start from before
        // MainMenu loads fresh.
        Open("PracticeRCC", ("sysVolume", 0));
        Time.timeScale = 0;
        AudioListener.volume = 0;
        Load("MainMenu");
        Assert.Equal((1f, 1, 1f), (AudioListener.volume, PlayerPrefs.GetInt("sysVolume"), Time.timeScale));
        Scenes.menu.splashCall();
        Assert.False(Scenes.menu.splash.activeSelf);
    }

    [Fact]
    public void VolumeOffMutesAndVolumeOnUndoesIt()
    {
        Open("MainMenu");
        var muted = Scenes.menu.volume.transform.GetChild(0).gameObject;
        Scenes.menu.VolumeOff();
        Assert.Equal((true, 0f, 0), (muted.activeSelf, AudioListener.volume, PlayerPrefs.GetInt("sysVolume")));
        Scenes.menu.VolumeOn();
        Assert.Equal((false, 1f, 1), (muted.activeSelf, AudioListener.volume, PlayerPrefs.GetInt("sysVolume")));
    }

    [Fact]
    public void PlayLoadingShowsLoadingThenOpensTheLevelScreenASecondLater()
    {
        Open("MainMenu");
        Scenes.menu.playLoading();
        Assert.True(Scenes.menu.loadingPanel.activeSelf);
        // At 64 frames a second, 0.75 s is 48 frames and 0.25 s is 16 more, 64 in all, so the
        // switch lands exactly on the second.
        Engine.Run(0.75f);
        Assert.Equal("MainMenu", Scene);
        Engine.Run(0.25f);
        Assert.Equal("VehicleSelection", Scene);
    }

    [Fact]
    public void LoadingScreenFillsTheSliderAndLoadsTheLevelScreen()
    {
        Open("MainMenu");
        var menu = Scenes.menu;
        menu.loadingScreenExample();
        // 0.1 s is 6 frames; the stub's load climbs 0.3 a frame to 0.9 and then activates.
        Engine.Run(0.1f);
        Assert.Equal((1f, "VehicleSelection"), (menu.slide.value, Scene));
    }

    [Fact]
    public void MoreAndRateUsOpenTheAdAddressesAndExitQuits()
    {
        Open("MainMenu");
        Scenes.menu.More();
        Scenes.menu.RateUs();
        Assert.Contains("open https://example.com/more-games", log.ToString());
        Assert.Contains("open https://example.com/rate-us", log.ToString());
        Scenes.menu.Exit();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelScreenStartClearsModesAndRestoresPausedSound()
    {
        // The values are set in another scene, so the level screen's Start meets them on a fresh
        // load.
        Open("GamePlay", ("position", 2), ("TimeMode", 1), ("CareerMode", 1), ("volPause", 1), ("sysVolume", 1));
        Time.timeScale = 0;
        AudioListener.volume = 0;
        Load("VehicleSelection");
        Assert.Equal((0, 0, 0, 1, 0), (PlayerPrefs.GetInt("position"), PlayerPrefs.GetInt("TimeMode"),
            PlayerPrefs.GetInt("CareerMode"), PlayerPrefs.GetInt("LevelLock6"), PlayerPrefs.GetInt("volPause")));
        Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void LevelScreenLeavesAMutedPlayerMuted()
    {
        Open("GamePlay", ("volPause", 1), ("sysVolume", 0));
        AudioListener.volume = 0;
        Load("VehicleSelection");
        Assert.Equal((0f, 1), (AudioListener.volume, PlayerPrefs.GetInt("volPause")));
    }

    [Fact]
    public void ModesShowTheirLevelsWithTheirLocks()
    {
        Open("VehicleSelection", ("HighScore", 500), ("LevelLock3", 1), ("LevelLock7", 1));
        Scenes.levels.mode(1);
        Engine.Run(0);
        Assert.All(Scenes.levels.Levels[..5], l => Assert.True(l.activeSelf));
        Assert.False(Scenes.levels.Levels[5].activeSelf);
        // Levels[n] is level n + 1, so LevelLock3 unlocks Levels[2] and Levels[1] stays locked.
        Assert.Equal((true, false, true), (Lock(1), Lock(2), Lock(3)));
        Assert.Equal(("500", "500"), (Scenes.levels.highScore.text, Scenes.levels.totalMoney.text));
        Scenes.levels.mode(2);
        Engine.Run(0);
        Assert.True(Scenes.levels.Levels[5].activeSelf);
        // A reload starts from the built state again, so mode 2 is checked without mode 1's levels
        // shown.
        Load("VehicleSelection");
        Scenes.levels.mode(2);
        Engine.Run(0);
        Assert.All(Scenes.levels.Levels[5..], l => Assert.True(l.activeSelf));
        Assert.False(Scenes.levels.Levels[4].activeSelf);
        Assert.Equal((false, false, true), (Lock(5), Lock(6), Lock(7)));
    }

    [Fact]
    public void FreeRoamOpensThePracticeSceneTwoSecondsLater()
    {
        Open("VehicleSelection", ("Level", 3));
        Scenes.levels.FreeRoamPlay();
        Assert.True(Scenes.levels.loading.activeSelf);
        // 2 s is 128 frames.
        Engine.Run(2);
        Assert.Equal((1, 0, "PracticeRCC"), (PlayerPrefs.GetInt("FreeMode"), PlayerPrefs.GetInt("Level"), Scene));
    }

    [Fact]
    public void CareerModeLoadShowsTheLevelPanelTwoSecondsLater()
    {
        Open("VehicleSelection", ("FreeMode", 1));
        Scenes.levels.CareerModeLoad();
        Engine.Run(2);
        Assert.Equal((true, 0), (Scenes.levels.LevelPanel.activeSelf, PlayerPrefs.GetInt("FreeMode")));
    }

    [Fact]
    public void TimedLevelWritesItsValuesAndLoadsGamePlay()
    {
        Open("VehicleSelection", ("Env", 2));
        Scenes.levels.Level3play();
        Engine.Run(2);
        Assert.Equal((3, 300, 300, 100, 1), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Target"),
            PlayerPrefs.GetInt("Reward"), PlayerPrefs.GetInt("Reward2"), PlayerPrefs.GetInt("Env")));
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void CareerLevelOpensThePickerAndTheEnvironmentLoadsGamePlay()
    {
        Open("VehicleSelection", ("Env", 1));
        Scenes.levels.Level8play();
        Assert.Equal((8, 800, 800, 500, 400, 300), (PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Target"), PlayerPrefs.GetInt("Reward"),
            PlayerPrefs.GetInt("position1"), PlayerPrefs.GetInt("position2"), PlayerPrefs.GetInt("position3")));
        Assert.True(Scenes.levels.envPanel.activeSelf);
        // Environment 3 leaves Env unchanged.
        Scenes.levels.environment(3);
        Assert.Equal(1, PlayerPrefs.GetInt("Env"));
        Scenes.levels.environment(2);
        Engine.Run(1);
        Assert.Equal((2, "GamePlay"), (PlayerPrefs.GetInt("Env"), Scene));
    }

    [Fact]
    public void BuyUnlocksTheLevelForItsPrice()
    {
        Open("VehicleSelection", ("HighScore", 500));
        Scenes.levels.Lock(3);
        Assert.Equal(("300", "500", true), (Scenes.levels.CoinsShow.text, Scenes.levels.CoinsTotal.text, Scenes.levels.unlockPanel.activeSelf));
        Scenes.levels.Buy();
        // Levels[3] is level 4 at 300 coins, so 500 - 300 leaves 200 and LevelLock4 is set.
        Assert.Equal((200, false, false, 1), (PlayerPrefs.GetInt("HighScore"), Scenes.levels.unlockPanel.activeSelf, Lock(3), PlayerPrefs.GetInt("LevelLock4")));
    }

    [Fact]
    public void BuyNeedsThePriceInTheBalance()
    {
        // One coin short of the 300 price; the second Buy, with exactly 300, leaves 0.
        Open("VehicleSelection", ("HighScore", 299));
        Scenes.levels.Lock(3);
        Scenes.levels.Buy();
        Assert.Equal((299, true, true, 0), (PlayerPrefs.GetInt("HighScore"), Scenes.levels.unlockPanel.activeSelf, Lock(3), PlayerPrefs.GetInt("LevelLock4")));
        PlayerPrefs.SetInt("HighScore", 300);
        Scenes.levels.Buy();
        Assert.Equal((0, false), (PlayerPrefs.GetInt("HighScore"), Lock(3)));
    }

    [Fact]
    public void LeavingTheLevelScreenShowsAVideoAdAndReloadsIt()
    {
        Open("VehicleSelection");
        Scenes.levels.ToPanel2();
        Assert.True(Scenes.levels.LevelPanel.activeSelf);
        Scenes.levels.mode(1);
        Scenes.levels.ToVehicleSelection();
        Engine.Run(0);
        Assert.Contains("ad: video", log.ToString());
        Assert.Equal((0, false), (PlayerPrefs.GetInt("TimeMode"), Scenes.levels.LevelPanel.activeSelf));
    }

    [Fact]
    public void WrongWayShowsTheSignForTwoSeconds()
    {
        Open("GamePlay");
        Scenes.player.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("wall") { tag = "wrongDirection" } });
        Assert.True(Scenes.player.wrong.activeSelf);
        Engine.Run(2);
        Assert.False(Scenes.player.wrong.activeSelf);
    }

    [Fact]
    public void TimedFinishUnlocksTheNextLevelPaysAndPauses()
    {
        Open("GamePlay", ("Level", 2), ("Env", 2), ("Reward", 200), ("Reward2", 100), ("HighScore", 50));
        var p = Scenes.player;
        // 50 + 200 pays 250; Reward2 is not paid without the word.
        Cross(p.gameObject, "finish");
        Assert.Equal((true, false, 1), (p.barrier[0].activeSelf, p.barrier[1].activeSelf, PlayerPrefs.GetInt("LevelLock3")));
        Assert.Equal((true, true, 0f, 1), (p.levelComplete.activeSelf, p.rewardPanel.activeSelf, AudioListener.volume, PlayerPrefs.GetInt("volPause")));
        Assert.Equal((250, "200", 0f), (PlayerPrefs.GetInt("HighScore"), p.rewardText.text, Time.timeScale));
        Assert.Null(p.reward2Text.text);
    }

    [Fact]
    public void CareerFinishBehindTwoRivalsIsThirdPlace()
    {
        Open("GamePlay", ("Level", 8), ("position3", 300));
        // A second finish by the same rival still leaves the player third.
        Cross(Scenes.rivals[0].gameObject, "finish");
        Cross(Scenes.rivals[0].gameObject, "finish");
        Cross(Scenes.rivals[1].gameObject, "finish");
        Cross(Scenes.player.gameObject, "finish");
        var p = Scenes.player;
        Assert.Equal((3, "Position  3", 1), (PlayerPrefs.GetInt("position"), p.pos.text, PlayerPrefs.GetInt("LevelLock9")));
        Assert.Equal((300, "REWARD  300", true), (PlayerPrefs.GetInt("HighScore"), p.posReward.text, p.positionPanel.activeSelf));
    }

    [Fact]
    public void FourthPlacePaysNothing()
    {
        // With position already 3, the player finishes fourth.
        Open("GamePlay", ("Level", 7), ("position", 3), ("position3", 200));
        Cross(Scenes.player.gameObject, "finish");
        Assert.Equal((4, 0, null), (PlayerPrefs.GetInt("position"), PlayerPrefs.GetInt("HighScore"), Scenes.player.posReward.text));
    }

    [Fact]
    public void FourWordPickupsSpellTheWordAndPayTheBonusAtTheFinish()
    {
        Open("GamePlay", ("Level", 1), ("Reward", 150), ("Reward2", 100));
        var p = Scenes.player;
        // The first three pickups leave pick at 0; only the fourth sets it.
        for (int n = 1; n <= 4; n++)
        {
            Assert.Equal(0, PlayerPrefs.GetInt("pick"));
            Cross(p.gameObject, "word1");
        }
        Assert.Equal((1, true, true), (PlayerPrefs.GetInt("pick"), p.GetComponent<AudioSource>().isPlaying, p.wordImage[0].activeSelf));
        // Letters 1 to 4 are shown and 5 is not; child 0 was shown from the build.
        for (int letter = 1; letter <= 5; letter++)
            Assert.Equal(letter <= 4, p.words[0].transform.GetChild(letter).gameObject.activeSelf);
        Cross(p.gameObject, "finish");
        // 150 + 100 for the collected word gives 250.
        Assert.Equal((250, "Word Collect Reward $100"), (PlayerPrefs.GetInt("HighScore"), p.reward2Text.text));
    }

    [Fact]
    public void APickupPastTheWordsLastLetterStaysAndShowsNoLetter()
    {
        Open("GamePlay");
        var p = Scenes.player;
        for (int n = 1; n <= 4; n++)
            Cross(p.gameObject, "word2");
        // Made by hand so its shown state can be checked after the pickup.
        var pickup = new GameObject("word2") { tag = "word2" };
        p.gameObject.SendMessage("OnTriggerEnter", pickup.AddComponent<Collider>());
        Assert.Equal((true, false), (pickup.activeSelf, p.words[1].transform.GetChild(5).gameObject.activeSelf));
    }

    [Fact]
    public void ScoreManagerAddsToTheRunAndTheBalanceAndTakesFromTheBalance()
    {
        Open("GamePlay", ("HighScore", 100));
        var sm = Scenes.player.sm;
        sm.addScore(30);
        Assert.Equal((30, 130), (sm.currentScore, PlayerPrefs.GetInt("HighScore")));
        // 130 - 50 leaves 80; currentScore isn't checked here.
        sm.minusScore(50);
        Assert.Equal(80, PlayerPrefs.GetInt("HighScore"));
    }
}
