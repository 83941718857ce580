// The beach game (Game2): a whole game to GameOver, then the rules it rests on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the beach game scene through the host's command strings. Play writes the level and game
/// type into BufferManager, seeds Random and loads scene Game2. Each test then issues click, call
/// and wait commands and checks the GameController2 singleton, the Board holes, BufferManager vars
/// and PlayerPrefs. Every test starts with its own scene load, so no board state is shared between
/// tests.
/// </summary>
public class BeachTests : GameTest
{
    /// <summary>
    /// A property rather than a field, so each read returns whatever instance holds at that moment,
    /// including after a new scene load.
    /// </summary>
    static GameController2 GC => GameController2.instance;
    /// <summary>
    /// Holes are looked up by their numeric child name under Board; these tests use names 0 to 11.
    /// </summary>
    static HoleController2 Hole(int i) => Host.Find("Board/" + i).GetComponent<HoleController2>();
    static object Var(BufferManager.Vars v) => BufferManager.GetVar(v);

    void Play(int level, int seed = 1)
    {
        // Both vars are written before the scene command so they are already in place when Game2
        // loads.
        BufferManager.SetVar(BufferManager.Vars.CurrentLevel, level);
        BufferManager.SetVar(BufferManager.Vars.TypeGame, 2);
        // A fixed seed makes any later use of UnityEngine.Random repeat from run to run, which the
        // exact counts and indexes below rely on.
        Random.InitState(seed);
        Run("scene Game2", "wait 0.1");
    }

    [Fact]
    public void DjiAndThePiratePlayLevelOneToGameOver()
    {
        Play(1, 2);
        // The 4-second wait comes before the shovel count is read, and the DjiBar Units row must
        // show one child per shovel.
        Run("wait 4");
        int shovels = GC.ShovelCount;
        Assert.True(shovels > 1);
        Assert.Equal(shovels, Host.Find("Canvas/DjiBar/Units").transform.childCount);
        // The first round marks hole 5 and digs for 14 s: no treasure is counted yet, some other
        // hole is open, and shovels are left over.
        Run("click Board/5", "click Canvas/Go", "wait 14");
        Assert.Equal(new Vector2(0, 0), GC.GetMass);
        Assert.Contains(Enumerable.Range(0, 12), i => i != 5 && Hole(i).Hole.enabled);
        Assert.True(GC.ShovelCount > 0);
        // The second round on hole 6 ends the game as a win with score 2, stores 2 as the best
        // move for level 1 and opens level 2.
        Run("click Board/6", "click Canvas/Go", "wait 9");
        Assert.Equal(1, Var(BufferManager.Vars.WinStatus));
        Assert.Equal(2, Var(BufferManager.Vars.Scores));
        Assert.Equal(2f, PlayerPrefs.GetFloat("bestMove1"));
        Assert.Equal(2, PlayerPrefs.GetInt("openLvl"));
        Assert.Contains("LogScreen, GameOver", Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void QuickPlayStartsBeachLevelOneAsTypeGameTwo()
    {
        BufferManager.SetVar(BufferManager.Vars.CurrentLevel, 7);
        BufferManager.SetVar(BufferManager.Vars.TypeGame, 3);
        // Whatever level and type were set before, SetLevel on this button resets them to level 1
        // and game type 2.
        Kit.Obj("Quick").Add<LevelButton2>().SetLevel();
        Assert.Equal(1, Var(BufferManager.Vars.CurrentLevel));
        Assert.Equal(2, Var(BufferManager.Vars.TypeGame));
    }

    [Fact]
    public void MarkingRefusesCoveredOccupiedMarkedHolesAndWithoutShovels()
    {
        Play(1, 2);
        Run("wait 4");
        int n = GC.ShovelCount;
        // Hole 0 is covered and hole 1 blocked, so only hole 2 takes a mark; its second click
        // neither unmarks it nor spends another shovel.
        Run("call Board/0 HoleController2.CoverHole", "call Board/1 HoleController2.TackePlaceInterfere",
            "click Board/0", "click Board/1", "click Board/2", "click Board/2");
        Assert.Equal(n - 1, GC.ShovelCount);
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => Hole(i).IsMarked));
        // Go uses up the remaining shovels, so a later click marks nothing.
        Run("click Canvas/Go", "click Board/3");
        Assert.Equal(0, GC.ShovelCount);
        Assert.False(Hole(3).IsMarked);
    }

    [Fact]
    public void CanDigHoleCountsHolesMarkableSometimeAndAtZeroTheDigStarts()
    {
        Play(5, 4);
        Assert.Equal(11, GC.Builder.CanDigHole());
        Run("call Board/1 HoleController2.TackePlaceInterfere");
        Assert.Equal(11, GC.Builder.CanDigHole());
        // The interferer leaves CanDigHole at 11 but drops the list to 10: the count includes
        // holes markable later, the list only those markable now.
        Assert.Equal(10, GC.Builder.GetCanDigHole().Count);
        // Covering holes 0 to 10 leaves hole 11 alone; marking it spends every shovel and the dig
        // starts.
        for (int i = 0; i < 11; i++) Run("call Board/" + i + " HoleController2.CoverHole");
        Assert.Equal(1, GC.Builder.CanDigHole());
        Run("wait 4");
        Assert.True(GC.ShovelCount > 1);
        Run("click Board/11");
        Assert.Equal(0, GC.ShovelCount);
        Assert.True(GC.IsExcavate);
    }

    [Fact]
    public void AStoneGoesFirstAndATreasureComesUpOnlyWhenAllItsCellsAreDug()
    {
        Play(5);
        var stone = Hole(5).Stone;
        // The first dig on hole 5 only lifts the stone, leaving no open hole and no mark.
        Run("call Board/5 HoleController2.PiratMark", "call Board/5 HoleController2.Dig true");
        Assert.False(Hole(5).UnderStone || Hole(5).Hole.enabled || Hole(5).IsMarked);
        // The treasure under hole 6 shows, but none is counted until hole 5, its other cell, is
        // dug too; then the mass is (2, 0) and hole 6 is closed for good.
        Run("call Board/6 HoleController2.PiratMark", "call Board/6 HoleController2.Dig true", "wait 2.5");
        Assert.False(stone);
        Assert.True(Hole(6).HoleWithTreasure.enabled);
        Assert.Equal(Vector2.zero, GC.GetMass);
        Run("call Board/5 HoleController2.PiratMark", "call Board/5 HoleController2.Dig true", "wait 2.5");
        Assert.Equal(new Vector2(2, 0), GC.GetMass);
        Assert.False(Hole(6).CanMarkSometime);
    }

    [Fact]
    public void AnInterfererBlocksItsHoleAndStaysWhileDjiDigs()
    {
        Play(13);
        var holes = GC.Builder.GetComponentsInChildren<HoleController2>();
        HoleController2 blocked = null;
        // Polls every 0.1 s until some hole is blocked now but markable later.
        while (blocked == null) { Run("wait 0.1"); blocked = holes.FirstOrDefault(h => !h.CanMark && h.CanMarkSometime); }
        // next is the neighbour one step lower in y.
        var next = holes.First(h => h.Index == blocked.Index + new Index(0, -1));
        blocked.PiratMark();
        next.PiratMark();
        Assert.False(blocked.IsMarked);
        Run("wait 1");
        next.Dig(true);
        Assert.False(next.IsMarked || next.Hole.enabled);
        var tortoise = Object.FindObjectOfType<Tortoise>().transform;
        var at = tortoise.position;
        // The tortoise stays put for the first second of the dig and moves within the next ten.
        Run("call GameController GameController2.Dig", "wait 1");
        Assert.Equal(at, tortoise.position);
        Run("wait 10");
        Assert.NotEqual(at, tortoise.position);
    }

    [Fact]
    public void TheScaleTipsTowardTheLeaderAndLevelsOnADraw()
    {
        Play(3);
        var state = Object.FindObjectOfType<Libra>()._Animator.state;
        // Joins the animation names of the last n tracks in the scale's animator state.
        string Tail(int n) => string.Join(" ", state.Tracks.Skip(state.Tracks.Count - n).Select(t => t.animation.name));
        // Gives a treasure to Dji (true) or the pirate, then compares as many trailing tracks as
        // expected has words.
        void Treasure(bool dji, string expected)
        {
            Run("call GameController GameController2.DigUpTreasure " + dji);
            Assert.Equal(expected, Tail(expected.Count(c => c == ' ') + 1));
        }
        // Dji leads and the scale goes down on the right; with the pirate level after the fourth
        // call it plays RightUp, then down on the left as the pirate leads.
        Treasure(true, "RightDown");
        Treasure(true, "RightStagger");
        Treasure(false, "RightStagger");
        Treasure(false, "RightUp");
        Treasure(false, "LeftDown");
        Treasure(true, "LeftUp");
        Treasure(false, "LeftDown");
        Run("call Board/11 HoleController2.PiratMark", "call Board/11 HoleController2.Dig true", "wait 2.5");
        Assert.Equal(new Vector2(7, 8), GC.GetMass);
        Assert.Equal("LeftStagger", Tail(1));
        // Switching leader from one side to the other plays both steps: up on the old side, down
        // on the new.
        Treasure(true, "LeftUp RightDown");
        Treasure(false, "RightUp LeftDown");
    }

    [Theory]
    [InlineData(true, true, 0, 1, 18)]
    [InlineData(true, false, 0, 0, 0)]
    [InlineData(false, false, 0, -1, 0)]
    [InlineData(true, true, 20, 1, 20)]
    public void GameOverComesWithAllTreasureAndOpensTheNextLevelOnlyOnAWin(bool first, bool second, int open, int status, int openAfter)
    {
        // Rows: Dji winning both treasures wins and opens level 18; a split is a draw at 0; the
        // pirate taking both gives -1. An openLvl already at 20 stays 20.
        Play(17);
        PlayerPrefs.SetInt("openLvl", open);
        Run("call GameController GameController2.DigUpTreasure " + first);
        // One treasure is not enough for GameOver on level 17; the second one is.
        Assert.False(GC.CheckGameOver());
        Run("call GameController GameController2.DigUpTreasure " + second);
        Assert.True(GC.CheckGameOver());
        Assert.Equal(status, Var(BufferManager.Vars.WinStatus));
        Assert.Equal(openAfter, PlayerPrefs.GetInt("openLvl"));
    }

    [Fact]
    public void PathDjiGoesToTheNearestMarkedHoleEachTime()
    {
        Play(1);
        foreach (var i in new[] { 0, 11, 5 }) Hole(i).PiratMark();
        // Marked in order 0, 11, 5, but from (1, -0.4) the path goes to the nearest marked hole
        // each time: 11, then 5, then 0.
        Assert.Equal(new[] { 11, 5, 0 }.Select(i => Hole(i).transform.position), GC.Builder.PathDji(new Vector3(1, -0.4f, 0)));
    }

    [Fact]
    public void TheSandWaveReachesEachRingOnceAtPointFourSecondSteps()
    {
        Play(1);
        Hole(0).PiratMark();
        Hole(0).Dig(true);
        // The wave lasts 3.6 s, compared to 3 decimal places.
        Assert.Equal(3.6f, GC.Builder.StartWaveSwamp(Hole(0).transform.position), 3);
        bool[] Sand(params int[] ids) => ids.Select(i => Hole(i).SandWind.isPlaying).ToArray();
        // Sand plays on hole 0 at 0.45 s, ring 1, 4, 5 at 0.85 s and ring 2, 8, 10 at 1.25 s.
        Run("wait 0.45");
        Assert.Equal(new[] { true, false, false }, Sand(0, 1, 5));
        Run("wait 0.4");
        Assert.Equal(new[] { true, true, true, false, false }, Sand(1, 4, 5, 2, 10));
        Run("wait 0.4");
        Assert.Equal(new[] { true, true, true, false }, Sand(2, 8, 10, 3));
        // After 4.25 s the 3.6 s wave is over, and hole 0 can be marked again.
        Run("wait 3");
        Hole(0).PiratMark();
        Assert.True(Hole(0).IsMarked);
    }

    [Fact]
    public void TheCrabWalksAtItsSpeed()
    {
        Play(9);
        var crab = Object.FindObjectOfType<Crabs>().transform;
        Run("wait 0.4");
        var at = crab.localPosition;
        Run("wait 0.1");
        // After a 0.4 s start, the crab covers Speed times 0.1 in 0.1 s, to one decimal place.
        Assert.Equal(crab.GetComponent<Crabs>().Speed * 0.1f, Vector3.Distance(at, crab.localPosition), 1);
    }
}
