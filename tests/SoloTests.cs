// The solo game (scene Game, GameController) on level 1: two treasures, a coin beside the stone,
// a shovel bonus, a diamond shovel bonus, the big board over row 0 and a tortoise. Holes are
// Canvas/Board/(row * 8 + column); the stone is Canvas/Board/32. The tortoise is off the board at each Go.
using DG.Tweening;
using UnityEngine;
using Xunit;

public class SoloTests : GameTest
{
    static GameController GC => GameController.instance;

    /// <summary>
    /// Holes are numbered row × 8 + column, so (2, 4) is Canvas/Board/20.
    /// </summary>
    static HoleController Hole(int row, int col) => Host.Find("Canvas/Board/" + (row * 8 + col)).GetComponent<HoleController>();

    /// <summary>
    /// Random is seeded with 6 so the board is laid out the same on every run. WinStatus is cleared
    /// so a later check sees only the new result.
    /// </summary>
    void Open()
    {
        UnityEngine.Random.InitState(6);
        BufferManager.SetVar(BufferManager.Vars.CurrentLevel, 1);
        BufferManager.SetVar(BufferManager.Vars.TypeGame, 2);
        BufferManager.SetVar(BufferManager.Vars.WinStatus, null);
        Run("scene Game", "wait 1.5");
    }

    /// <summary>
    /// Mark clicks each given cell in order, converting it to its hole number.
    /// </summary>
    void Mark(params (int row, int col)[] cells)
    {
        foreach (var (row, col) in cells) Run("click Canvas/Board/" + (row * 8 + col));
    }

    [Fact]
    public void SoloGameIsPlayedThroughToGameOver()
    {
        Open();
        // The game starts with 8 shovels, and cell (0, 3) is covered by the big board.
        Assert.Equal(8, GC.ShovelCount);
        Assert.True(Hole(0, 3).IsCover);
        // Clicking the stone without a diamond shovel offers Buy. Clicking the dialog itself
        // closes it.
        Run("click Canvas/Board/32");
        Assert.True(Host.Find("Canvas/DiamondShovelUseDialog/Buy").activeInHierarchy);
        Run("click Canvas/DiamondShovelUseDialog");
        Mark((0, 3), (2, 4), (1, 1), (1, 2), (3, 1), (3, 2), (1, 4));
        Assert.Equal(3, GC.ShovelCount);
        // Twelve seconds after Go, one of the two treasures has been found, a diamond shovel has
        // been won and (1, 4) is open.
        Run("click Canvas/Go", "wait 12");
        Assert.Equal("1/2", GC.TreasureText.text);
        Assert.Equal(1, GC.DiamondShovelCount);
        Assert.True(Hole(1, 4).Hole.enabled);
        // After 30.5 s more the hole has refilled, the board cover is gone and 9 shovels are
        // available.
        Run("wait 30.5");
        Assert.False(Hole(1, 4).Hole.enabled);
        Assert.False(Hole(0, 3).IsCover);
        Assert.Equal(9, GC.ShovelCount);
        // The diamond shovel is spent on the stone.
        Run("click Canvas/Board/32", "click Canvas/DiamondShovelUseDialog/Use/Use");
        Assert.Equal(0, GC.DiamondShovelCount);
        Mark((2, 4), (3, 5), (3, 6), (0, 3));
        Assert.Equal(5, GC.ShovelCount);
        // The second round removes the stone and wins in two moves, so openLvl becomes 2 and
        // bestMove1 becomes 2.
        Run("click Canvas/Go", "wait 11");
        Assert.Null(Object.FindObjectOfType<StoneController>());
        Assert.Equal(1, BufferManager.GetVar(BufferManager.Vars.WinStatus));
        Assert.Equal(2, PlayerPrefs.GetInt("openLvl"));
        Assert.Equal(2f, PlayerPrefs.GetFloat("bestMove1"));
        Assert.Contains("LogScreen(GameOver)", Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void BuilderCountsTreasureAndStoneNeighbours_WaveResetsDigs_TreasureBesideLowersNeedDig()
    {
        Open();
        var stone = Object.FindObjectOfType<StoneController>();
        Assert.Equal(2, GC.CountTreasure);
        // The stone starts needing 4 digs. Once the coin beside it is found it needs 3, and
        // digging three cells around it then triggers Fly.
        Assert.Equal(4, stone.NeedDig);
        Round(0, (1, 4), (3, 4));
        Round(17.5f, (2, 3), (2, 5));
        Assert.Equal("1", GC.CoinText.text);
        Assert.Equal(3, stone.NeedDig);
        Assert.Null(stone._Animator.LastTrigger);
        Round(18, (1, 4), (3, 4), (2, 5));
        Assert.Equal("Fly", stone._Animator.LastTrigger);
        // From a corner of the 4 x 8 board the wave has 8 rings.
        var sand = Hole(0, 0).SandWind;
        // The 8 rings take 3.2 s, at 0.4 s per ring, on top of the sand effect's duration and
        // start lifetime.
        Assert.Equal(sand.duration + sand.startLifetime + 3.2f, GC.Builder.StartWaveSwamp(Hole(0, 0).transform.position), 3);
    }

    /// <summary>
    /// Each round waits, marks the cells, presses Go and then allows 11 s for the digging.
    /// </summary>
    void Round(float wait, params (int, int)[] cells)
    {
        Run("wait " + wait);
        Mark(cells);
        Run("click Canvas/Go", "wait 11");
    }

    [Fact]
    public void GameOverWaitsForFlyingTreasure()
    {
        Open();
        // Both treasures are found while a 1 s tween is still running. Game over waits for the
        // tween: WinStatus is still null at 0.9 s and is 1 by 1.1 s.
        GC.DigUpTreasure();
        GC.DigUpTreasure();
        GC.AddTween(GC.transform.DOMove(Vector3.one, 1f));
        Assert.False(GC.CheckGameOver());
        Run("wait 0.9");
        Assert.Null(BufferManager.GetVar(BufferManager.Vars.WinStatus));
        Run("wait 0.2");
        Assert.Equal(1, BufferManager.GetVar(BufferManager.Vars.WinStatus));
    }
}
