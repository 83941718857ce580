// The start (Boot to MainMenu), the analytics mapping, weighted random, saved settings and the scene loader.
using System.Collections.Generic;
using System.Linq;
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootOpensMainMenuPlaysMusicAndGreetsAfterTwoSeconds()
    {
        // After one second MainMenu is active and the music plays. The greeting clip comes only
        // after 2.5 s in total.
        Run("wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("AudioSource play: GameBackground", Output);
        Assert.DoesNotContain("play: hp - 1", Output);
        Run("wait 1.5");
        Assert.Contains("AudioSource play: hp - 1", Output);
        // The show command prints the scene's objects, which include Peppa and Play.
        Run("show");
        Assert.Contains("Peppa", Output);
        Assert.Contains("Play", Output);
    }

    /// <summary>
    /// For LevelComplete the message splits on ";" into key:value items. Empty items and items with
    /// an empty key or value (":5", "a:") are dropped. The value after the first colon is kept
    /// whole, so "name:b:c" gives b:c.
    /// </summary>
    [Theory]
    [InlineData(AnalyticsEvents.BannerClicked, "", "GoogleAnalytics.LogEvent(AdMob Clicks, Banner clicked, , 0)", "Analytics.CustomEvent BannerClicked {}")]
    [InlineData(AnalyticsEvents.OpenPromo, "x", "GoogleAnalytics.LogEvent(Promo, OpenURL LinuxPlayer: x, , 0)", "Analytics.CustomEvent Promo {OpenURL LinuxPlayer=x}")]
    [InlineData(AnalyticsEvents.LogScreen, "Map", "GoogleAnalytics.LogScreen(Map)", "Analytics.CustomEvent LogScreen {screen=Map}")]
    [InlineData(AnalyticsEvents.LevelComplete, "level:3;;time:12.5;:5;a:;name:b:c",
        "GoogleAnalytics.LogEvent(LevelComplete, level:3;;time:12.5;:5;a:;name:b:c, , 0)", "Analytics.CustomEvent LevelComplete {level=3, time=12.5, name=b:c}")]
    public void AnalyticsSendsEachEventToBothBackEnds(AnalyticsEvents e, string message, string google, string unity)
    {
        AnalyticsManager.LogEvent(e, message);
        Assert.Contains(google, Output);
        Assert.Contains(unity, Output);
    }

    [Fact]
    public void AnalyticsDropsCustomWithoutMessageFromGoogleAndRepeatedKeyThrows()
    {
        // A Custom event with no message is not sent to Google, while Unity receives it with an
        // empty message.
        AnalyticsManager.LogEvent(AnalyticsEvents.Custom, "");
        Assert.DoesNotContain("GoogleAnalytics.LogEvent(Custom", Output);
        Assert.Contains("Analytics.CustomEvent Custom {message=}", Output);
        // A key repeated within one message raises an ArgumentException.
        Assert.ThrowsAny<System.ArgumentException>(() => AnalyticsManager.LogEvent(AnalyticsEvents.LevelComplete, "a:1;a:2"));
    }

    [Fact]
    public void WeightedRandomPicksTheRangeHoldingTheValue()
    {
        // The lookups are running totals divided by the sum: weights 1 and 3 give 0.25 and 1.
        Assert.Equal(new[] { 0.25f, 1f }, WeightedRandom.CalcLookups(new[] { 1f, 3f }));
        // Weights 1, 1, 2, 4 give lookups 0.125, 0.25, 0.5, 1. Re-seeding replays the same
        // Random.value, and RandomW must return the first index whose lookup is at least that
        // value.
        var weights = new[] { 1f, 1f, 2f, 4f };
        var lookups = WeightedRandom.CalcLookups(weights);
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            float v = UnityEngine.Random.value;
            int expected = System.Array.FindIndex(lookups, l => v <= l);
            UnityEngine.Random.InitState(seed);
            Assert.Equal(expected, WeightedRandom.RandomW(weights));
        }
        // No weights give -1, and a single weight always gives 0.
        Assert.Equal(-1, WeightedRandom.RandomW(new float[0]));
        Assert.Equal(0, WeightedRandom.PrecalculatedRandomW(new[] { 1f }));
    }

    [Fact]
    public void SettingsAndLanguageLastAcrossARestart()
    {
        Run("wait 1");
        GameSettings.EnableSounds(false);
        GameSettings.EnableVibro(false);
        Languages.SetLanguage(Languages.Language.Russian);
        var saved = System.Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
        // Booting from a different, emptied prefs folder brings back the defaults: sounds on and
        // English.
        System.Environment.SetEnvironmentVariable("GAME_PREFS_DIR", saved + "-other");
        Restart();
        PlayerPrefs.DeleteAll();
        Host.Start();
        Assert.True(GameSettings.IsSoundsEnabled());
        Assert.Equal(Languages.Language.English, Languages.GetLanguage());
        // Going back to the original folder restores the saved settings. Music, which was never
        // changed, stays on.
        System.Environment.SetEnvironmentVariable("GAME_PREFS_DIR", saved);
        Restart();
        Host.Start();
        Assert.False(GameSettings.IsSoundsEnabled());
        Assert.False(GameSettings.IsVibroEnabled());
        Assert.True(GameSettings.IsMusicEnabled());
        Assert.Equal(Languages.Language.Russian, Languages.GetLanguage());
    }

    [Fact]
    public void SceneLoaderReportsProgressToOneAndTweenWaitsItsDuration()
    {
        Run("wait 1");
        var progress = new List<float>();
        SceneLoader.LoadProgressChange record = p => progress.Add(p);
        SceneLoader.OnLoadProgressChange += record;
        // A 1 s tween reports only 0 up to 0.9 s. By 1.2 s it has reported more than two values,
        // never decreasing and ending at 1.
        SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.MainMenu, SceneLoader.TransitionMethod.Tween, 1f);
        Run("wait 0.9");
        Assert.Equal(new List<float> { 0 }, progress);
        Run("wait 0.3");
        SceneLoader.OnLoadProgressChange -= record;
        Assert.Equal(1, progress[progress.Count - 1]);
        Assert.True(progress.Count > 2);
        Assert.Equal(progress.OrderBy(p => p), progress);
    }
}
