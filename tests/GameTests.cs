/*
 * Plays the game through Program's text commands and checks the status line that Program.Screen
 * builds, plus a few script fields. Each test starts a fresh run with Play, which empties the
 * engine's objects and timers, PlayerPrefs and two script singletons before Program.Start, so no
 * test sees another's state; Then carries on within the same run. PlayBossLevel reaches the boss
 * scene by replaying WinLevel1 and then waiting for the next load.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts' statics, the stand-in's scenes and PlayerPrefs are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Clicks Play, then fires twice 0.3 seconds apart; in these tests that hits both obstacles and
    /// completes level 1.
    /// </summary>
    static readonly string[] WinLevel1 = { "PlayGame", "k", "wait 0.3", "k", "wait 0.5" };
    /// <summary>
    /// Three shots 4.2 seconds apart, which the tests expect to hit the boss three times, matching
    /// its power of 3.
    /// </summary>
    static readonly string[] HitBossThrice = { "k", "wait 4.2", "k", "wait 4.2", "k", "wait 0.5" };

    // A new run of the game, its statics fresh as Unity's domain reload leaves them, then commands.
    static void Play(params string[] commands)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        AudioManager.Instance = null;
        // BackgroundColor's static Instance is not public, so reflection clears it.
        typeof(BackgroundColor).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Program.Start();
        Then(commands);
    }

    static void Then(params string[] commands) => Array.ForEach(commands, Program.Command);
    /// <summary>
    /// The 4.8 second wait lets the scene after level 1, the boss level, load before the given
    /// commands run.
    /// </summary>
    static void PlayBossLevel(params string[] commands) => Play(WinLevel1.Append("wait 4.8").Concat(commands).ToArray());
    static void Shows(string part) => Assert.Contains(part, Program.Screen());
    /// <summary>
    /// Counts only active objects with exactly this name.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);

    [Fact]
    public void MenuShowsNoBestLevelYetAndQuietMusic()
    {
        Play();
        // With PlayerPrefs cleared, the best level shows as 0.
        Shows("scene 0 | \"Level 0\" | open:  | effects:  | music 0.01 playing");
    }

    [Fact]
    public void PlayRestartsLouderMusicAndOpensLevelOne()
    {
        Play("wait 1", "PlayGame");
        Shows("scene 1 | \"Level 1\" | open:  | bullets ●●● | gun 0° | obstacles 0° 0° | effects:  | music 0.10 playing 0.0s");
    }

    [Fact]
    public void ShopOpensAndBackClosesIt()
    {
        Play("Shop");
        Shows("open: ShopPanel |");
        Then("BackButton");
        Shows("open:  |");
    }

    [Fact]
    public void BackClosesTheExitWarningBeforeTheShopAndExitQuits()
    {
        Play("Shop", "ShowExitGamePanel", "BackButton");
        Shows("open: ShopPanel |");
        Then("BackButton", "ExitGame");
        Shows("open:  |");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void KeyShootsAlongTheGunAndSpinsItUntilItWindsBackButNotOnAPanelNorWithNoBullets()
    {
        Play("PlayGame", "wait 0.5", "k");
        var gun = GameObject.Find("Gun").GetComponent<GunMovement>();
        Shows("gun 47° | obstacles 10° 10° | effects: Smoke(Clone) Fire(Clone) |");
        Assert.Equal((720f, "Shoot", true), (gun.RotationSpeed, gun.gameObject.GetComponentInChildren<Animator>().trigger, AudioManager.Instance.FireSond.isPlaying));
        Assert.Equal(gun.transform.rotation, GameObject.Find("Fire(Clone)").transform.rotation);
        Then("wait 1.1");
        Assert.Equal(90f, gun.RotationSpeed);
        // A key must not shoot while onGui is set, nor once NumOfBullets is zero, which is checked
        // by the empty effects list after the last key.
        GameManager.onGui = true;
        Then("k");
        GameManager.onGui = false;
        GameManager.NumOfBullets = 0;
        Then("k");
        Shows("effects:  |");
    }

    [Fact]
    public void HittingEveryObstacleCompletesTheLevel()
    {
        // The first three commands of WinLevel1: a single shot, which hits one of the two
        // obstacles.
        Play(WinLevel1[..3]);
        Shows("obstacles 6° | effects: Smoke(Clone) Explosion(Clone) |");
        Then("k", "wait 0.5");
        Shows("bullets ●●● | gun 129° | obstacles | effects: Explosion(Clone) |");
        Assert.Equal("LevelEnd", GameObject.Find("circle").GetComponent<Animator>().trigger);
    }

    [Fact]
    public void MissesAtTheBorderCostBulletsUntilTheMenuLoadsButOneThatMeetsNothingIsFree()
    {
        Play("PlayGame", "wait 0.5", "k", "wait 1.2");
        Shows("bullets ●●○");
        Then("k", "k", "k", "wait 0.5");
        Shows("scene 1 | \"Level 1\" | open:  | bullets ○○○");
        Then("wait 1");
        Shows("scene 0 |");
        // On the boss level the border lies beyond any shot's reach, so a miss costs no bullet.
        PlayBossLevel("wait 2", "k", "wait 0.9");
        Shows("effects: Fire(Clone) |");
        Then("wait 0.2");
        Shows("bullets ●●● | gun 260° | obstacles 322° | boss 0/3 | effects:  |");
    }

    [Fact]
    public void BossFallsOnlyWhenTheHitsEqualItsPower()
    {
        PlayBossLevel(HitBossThrice[..4]);
        Shows("obstacles 201° | boss 2/3 |");
        Then("k", "wait 0.5");
        Shows("obstacles | boss 3/3 |");
    }

    [Fact]
    public void CompletedLevelSavesAHigherBestLevelAndLoadsTheNextOrShowsTheGameCompletePanel()
    {
        PlayBossLevel();
        Shows("scene 2 | \"Level 2\" | open:  |");
        Assert.Equal(1, PlayerPrefs.GetInt("BestLevel", 0));
        Then(HitBossThrice.Append("wait 1").ToArray());
        Shows("scene 2 | \"Level 2\" | open: GameCompletePanel |");
        Assert.Equal(2, PlayerPrefs.GetInt("BestLevel", 0));
        PlayBossLevel();
        // A stored best above the level just won must stay as it is.
        PlayerPrefs.SetInt("BestLevel", 5);
        Then(HitBossThrice);
        Assert.Equal(5, PlayerPrefs.GetInt("BestLevel", 0));
    }

    [Fact]
    public void RestartShowsTheBestLevelAndNextLevelLoadsTheNextScene()
    {
        Play("PlayGame", "NextLevel");
        Shows("scene 2 |");
        PlayerPrefs.SetInt("BestLevel", 2);
        Then("RestartGame");
        Shows("scene 0 | \"Level 2\" |");
    }

    [Fact]
    public void BackgroundFadesAndOneAudioManagerAndBackgroundSurviveLoads()
    {
        Play("wait 1");
        var audioManager = AudioManager.Instance;
        var background = GameObject.Find("Background").GetComponent<BackgroundColor>();
        Assert.Equal((0.099f, 60), (MathF.Round(background.ColorChangingTime, 3), Application.targetFrameRate));
        // After two more scene loads, the same AudioManager and a single Background must remain.
        Then("PlayGame", "RestartGame", "wait 10.5");
        Assert.Equal((1, 1, audioManager), (Count("AudioManager"), Count("Background"), AudioManager.Instance));
        Assert.InRange(background.ColorChangingTime, 0f, 0.1f);
    }

    [Fact]
    public void ObstaclesOrbitTheBossTurnsAndEffectsRemoveThemselves()
    {
        Play("PlayGame", "wait 1");
        Shows("obstacles 20° 20° |");
        PlayBossLevel("k", "wait 0.4");
        Shows("obstacles 200° | boss 1/3 | effects: Explosion(Clone) |");
        Then("wait 0.5");
        Shows("obstacles 223° | boss 1/3 | effects:  |");
    }
}
