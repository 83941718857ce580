// The cut scene, the pirate's intro, GameOver and the shop, run through the host's scenes.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests : GameTest
{
    /// <summary>
    /// One second lets the boot reach the main menu before a test loads its own scene.
    /// </summary>
    public ScreensTests() { Run("wait 1"); }

    /// <summary>
    /// Obj passes true as the second argument, and Shown treats a null result the same as an
    /// inactive object.
    /// </summary>
    static GameObject Obj(string path) { return Host.Find(path, true); }
    static bool Shown(string path) { return Obj(path) != null && Obj(path).activeInHierarchy; }

    [Fact]
    public void CutScene_SwitchesToMapAfterItsNarration()
    {
        // At 0.5 s the map has not been logged yet. After 1.5 s in total the narration has played
        // and Map is logged.
        Run("scene StartAnimCut", "wait 0.5");
        Assert.DoesNotContain("LogScreen(Map)", Output);
        Run("wait 1");
        Assert.Contains("play: hp - 2", Output);
        Assert.Contains("LogScreen(Map)", Output);
    }

    [Fact]
    public void PirateSwamp_GoesOnToGame2WhenHisClipEnds()
    {
        Run("scene PirateSwamp", "wait 0.5");
        // Half a second in, the pirate's last animator trigger is StopSay, and Game2 has not
        // started yet.
        Assert.Equal("StopSay", Obj("Pirate").GetComponent<Animator>().LastTrigger);
        Assert.DoesNotContain("LogScreen(Game2)", Output);
        Run("wait 1");
        Assert.Contains("play: pr - 17", Output);
        Assert.Contains("LogScreen(Game2)", Output);
    }

    /// <summary>
    /// Each row gives WinStatus, TypeGame, a voice pattern, the LevelOver event, the character to
    /// hide (null hides neither) and the scene Restart opens. The voice pattern is a regex, so "hp
    /// - 3[89]" accepts either of two clips.
    /// </summary>
    [Theory]
    [InlineData(1, 2, "hp - 3[89]", "Win", "Pirate", "Game2")]
    [InlineData(-1, 3, "hp - 4[123]", "Loose", "Dji", "Game3")]
    [InlineData(0, 3, "hp - 40", "DeadHeat", null, "Game3")]
    public void GameOver_ShowsTheResultPaysThreeCoinsAndRestarts(int win, int type, string voice, string evt, string hidden, string restart)
    {
        // The preset values are 5 coins and a best of 7 for level 4. Since CurrentLevel is 4, the
        // screen shows score 9 and best 7. Every result adds three coins, so 5 becomes 8.
        PlayerPrefs.SetInt("Coin", 5);
        PlayerPrefs.SetFloat("bestMove4", 7);
        Run("call BufferManager.SetVar WinStatus " + win, "call BufferManager.SetVar Scores 9",
            "call BufferManager.SetVar TypeGame " + type, "call BufferManager.SetVar CurrentLevel 4",
            "scene GameOver", "wait 0.2");
        Assert.Equal("9", Obj("Canvas/Score").GetComponent<Text>().text);
        Assert.Equal("7", Obj("Canvas/BestScore").GetComponent<Text>().text);
        Assert.Matches("play: " + voice, Output);
        Assert.Contains("LogEvent(LevelOver, " + evt, Output);
        // The ComplentLevel event is logged only on a win.
        Assert.Equal(win == 1, Output.Contains("LogEvent(ComplentLevel, 4"));
        Assert.Equal(8, PlayerPrefs.GetInt("Coin"));
        // Both Dji and Pirate are shown unless the row names one of them as hidden.
        foreach (var who in new[] { "Dji", "Pirate" }) Assert.Equal(who != hidden, Shown(who));
        // Restart loads the game matching TypeGame: 2 gives Game2, 3 gives Game3.
        Run("click Canvas/Restart", "wait 0.2");
        Assert.Contains("LogScreen(" + restart + ")", Output);
    }

    [Fact]
    public void Shop_RefusesWithoutCoins_BuysThenWearsACostume_AndSellsDiamondShovels()
    {
        // Forty coins are too few for Peppa's costume1, which costs 50 according to the next test.
        // The refusal dialog appears and the buy button is disabled.
        PlayerPrefs.SetInt("Coin", 40);
        Run("scene Shop", "wait 0.1", "click Canvas/Peppa_costume1");
        Assert.True(Shown("Canvas/NotEnoughMoney"));
        Assert.False(Obj("Canvas/Peppa_costume1/Btn").GetComponent<Button>().interactable);
        // With 200 coins, buying Dji's costume2 leaves 100, so that costume costs 100.
        Run("click Canvas/NotEnoughMoney/OK", "call PlayerPrefs.SetInt Coin 200", "wait 0.1",
            "click Canvas/Dji_costume2/Btn", "wait 0.1");
        Assert.Equal(100, PlayerPrefs.GetInt("Coin"));
        // Once bought, the price button is hidden. The skin stays null, because buying alone does
        // not put the costume on.
        Assert.False(Shown("Canvas/Dji_costume2/Btn"));
        Assert.Null(Obj("Dji").GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.Skin);
        // Checking the box wears Dji's costume2. Buying Peppa's costume1 (100 → 50) and then
        // clicking the item wears it.
        Run("click Canvas/Dji_costume2/Checkbox", "click Canvas/Peppa_costume1/Btn", "wait 0.1", "click Canvas/Peppa_costume1", "wait 0.1");
        Assert.Equal("Costume2", Obj("Dji").GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.Skin.Name);
        Assert.Equal("costume1", Obj("Peppa").GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.Skin.Name);
        Assert.Equal("50", Obj("Canvas/Coins/Count").GetComponent<Text>().text);
        // The diamond shovel costs 30 (50 → 20). Its button is disabled once one is owned.
        Run("click Canvas/DiamondShovel/Buy", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("diamondShovel"));
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        Assert.False(Obj("Canvas/DiamondShovel/Buy").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ShopClothes_PriceUntilBought_CheckboxAfter_AndOneCostumeWornAtATime()
    {
        // 150 coins are exactly enough for costume1 at 50 plus costume2 at 100, leaving 0.
        PlayerPrefs.SetInt("Coin", 150);
        Run("scene Shop", "wait 0.1");
        Assert.Equal("50", Obj("Canvas/Peppa_costume1/Btn/Text").GetComponent<Text>().text);
        Assert.False(Shown("Canvas/Peppa_costume1/Checkbox"));
        Run("click Canvas/Peppa_costume1/Btn", "click Canvas/Peppa_costume2/Btn", "wait 0.1");
        // The bought list is stored as one string, with each bought name preceded by ";".
        Assert.Equal(";costume1;costume2", PlayerPrefs.GetString("clothes:buy:Peppa"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        // Bought but not worn shows a checkbox without a checkmark. Dji's unbought costume shows
        // no checkbox at all.
        Assert.False(Shown("Canvas/Peppa_costume1/Checkbox/Checkmark"));
        Assert.False(Shown("Canvas/Dji_costume1/Checkbox"));
        // Checking costume2 after costume1 leaves only costume2 worn, so each character wears at
        // most one costume at a time.
        Run("click Canvas/Peppa_costume1/Checkbox", "wait 0.1", "click Canvas/Peppa_costume2/Checkbox", "wait 0.1");
        Assert.Equal("costume2", PlayerPrefs.GetString("clothes:wear:Peppa"));
        Assert.True(Shown("Canvas/Peppa_costume2/Checkbox/Checkmark"));
        Assert.False(Shown("Canvas/Peppa_costume1/Checkbox/Checkmark"));
    }
}
