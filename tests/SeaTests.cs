// The sea game (Game3) with cannons, from the host's commands to GameOver, and the rules it rests on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SeaTests : GameTest
{
    static GameController3 GC => GameController3.instance;
    /// <summary>
    /// Cell i is the child named i under Canvas/Builder.
    /// </summary>
    static HoleController3 Cell(int i) => Host.Find("Canvas/Builder/" + i).GetComponent<HoleController3>();

    /// <summary>
    /// Waits for the boot, sets the level and TypeGame 3, then loads Game3.
    /// </summary>
    void Open(int level)
    {
        Run("wait 3", "call BufferManager.SetVar CurrentLevel " + level, "call BufferManager.SetVar TypeGame 3");
        // Random is seeded after the boot wait and before the scene loads, so the scene's dice and
        // choices draw the same values on every run.
        UnityEngine.Random.InitState(5);
        Run("scene Game3", "wait 0.1");
    }

    [Fact]
    public void SeaLevelIsPlayedToGameOver()
    {
        PlayerPrefs.SetInt("openLvl", 2);
        PlayerPrefs.SetFloat("bestMove2", 3);
        Open(2);
        // Six seconds cover the dice roll that hands out shovels.
        Run("wait 6");
        int shovels = GC.ShovelCount;
        Assert.True(shovels >= 3, "the dice gives shovels: " + shovels);
        // Marking a cell spends one shovel and flags the cell as marked.
        Run("click Canvas/Builder/5");
        Assert.Equal(shovels - 1, GC.ShovelCount);
        Assert.True(Cell(5).IsMarked);
        Run("click Canvas/Builder/6", "click Canvas/GoButton", "wait 8");
        Assert.True(Cell(5).Hole.enabled && Cell(6).Hole.enabled);
        // With cells 5 and 6 dug, GetMass must be (2, 0) and the game ends as a win with a score
        // of 1. bestMove2 drops from 3 to 1 and openLvl rises to 3.
        Assert.Equal(new Vector2(2, 0), GC.GetMass);
        Assert.Contains("game over", Output);
        Assert.Equal(1, BufferManager.GetVar(BufferManager.Vars.WinStatus));
        Assert.Equal(1, BufferManager.GetVar(BufferManager.Vars.Scores));
        Assert.Equal(1f, PlayerPrefs.GetFloat("bestMove2"));
        Assert.Equal(3, PlayerPrefs.GetInt("openLvl"));
        // No pirate clip (the "pr - " prefix) may play, and GameOver is logged after four more
        // seconds.
        Assert.DoesNotContain("pr - ", Output);
        Run("wait 4");
        Assert.Contains("LogScreen, GameOver", Output);
    }

    // Cell 9 of level 2 is at (-0.5, -1.5); a 45 degree ball lands after sqrt(2 (|dx| - dy) / g).
    [Theory]
    [InlineData(-6f)]
    [InlineData(6f)]
    public void CannonballFliesTowardTheCellAndDigsItOnLanding(float muzzleX)
    {
        Open(2);
        var cell = Cell(9);
        cell.PiratMark();
        var ball = UnityEngine.Object.Instantiate(GC.CannonDji.PrefabCannonball).GetComponent<Cannonball>();
        // The muzzle is at (muzzleX, 2.5) and the cell at (-0.5, -1.5). For muzzleX = -6, dx = 5.5
        // and dy = -4, so the flight time is sqrt(2 · 9.5 / 9.81) ≈ 1.392 s. For muzzleX = 6, dx =
        // -6.5 and the time is ≈ 1.463 s.
        float dx = -0.5f - muzzleX, dy = -1.5f - 2.5f;
        float time = ball.Shot(cell, new Vector3(muzzleX, 2.5f), true);
        Assert.Equal(Mathf.Sqrt(2 * (Mathf.Abs(dx) - dy) / 9.81f), time, 3);
        // After 0.2 s the ball has moved horizontally toward the cell and is still above the
        // muzzle height.
        Simulation.Run(0.2f);
        Assert.Equal(Math.Sign(dx), Math.Sign(ball.transform.position.x - muzzleX));
        Assert.True(ball.transform.position.y > 2.5f, "the ball rises first");
        // This brings the total to 0.03 s before landing. The hole is still closed and the ball is
        // within 0.6 of the cell. The next 0.1 s passes the landing, which opens the hole and
        // destroys the ball.
        Simulation.Run(time - 0.23f);
        Assert.False(cell.Hole.enabled);
        Assert.True(Vector3.Distance(ball.transform.position, cell.transform.position) < 0.6f);
        Simulation.Run(0.1f);
        Assert.True(cell.Hole.enabled);
        Assert.True(ball == null);
    }

    [Fact]
    public void CannonsShootTheMarkedCellsInTurnThenHandOverTheTurn()
    {
        Open(2);
        Run("wait 6");
        // Cells are marked in the order 11, 9, 10. Go is clicked only if digging has not already
        // started.
        foreach (var i in new[] { 11, 9, 10 }) Run("click Canvas/Builder/" + i);
        if (!GC.IsExcavate) Run("click Canvas/GoButton");
        // dug holds the time each hole first opened and shots the time each new cannonball
        // appeared. marked collects the pirate's marks, which fall on cells below 9.
        var dug = new Dictionary<int, float>();
        var shots = new List<float>();
        Cannonball last = null;
        var marked = new HashSet<int>();
        float pirateTurn = -1, djiTurn = -1;
        // Steps frame by frame until the turn returns to Dji or 60 s have passed. pirateTurn is
        // the moment IsDjiDig turns false, and djiTurn the moment it turns true after that.
        while (Time.time < 60 && djiTurn < 0)
        {
            Simulation.Step();
            for (int i = 1; i < 12; i++)
            {
                if (Cell(i).Hole.enabled && !dug.ContainsKey(i)) dug[i] = Time.time;
                if (Cell(i).IsMarked && i < 9) marked.Add(i);
            }
            var ball = UnityEngine.Object.FindObjectsOfType<Cannonball>().LastOrDefault();
            if (ball != null && ball != last) { shots.Add(Time.time); last = ball; }
            if (pirateTurn < 0 && !Dice3.IsDjiDig) pirateTurn = Time.time;
            if (pirateTurn > 0 && Dice3.IsDjiDig) djiTurn = Time.time;
        }
        // Dji's cells are dug in the order 9, 10, 11 even though they were clicked as 11, 9, 10.
        // The pirate's turn starts 2 s after the last of them.
        Assert.Equal(new[] { 9, 10, 11 }, dug.Keys.Take(3));
        Assert.InRange(pirateTurn - dug[11], 1.99f, 2.05f);
        Assert.True(marked.Count > 0, "the pirate marks cells");
        // The cells the pirate dug are exactly the cells it marked, and each dug cell took exactly
        // one shot.
        Assert.Equal(marked.OrderBy(i => i), dug.Keys.Skip(3).OrderBy(i => i));
        Assert.Equal(dug.Count, shots.Count);
        for (int i = 1; i < shots.Count; i++)
            if (i != 3) Assert.InRange(shots[i] - shots[i - 1], 1.99f, 2.05f);
        Assert.InRange(djiTurn - dug.Values.Max(), 1.99f, 2.05f);
    }

    // Level 6: a stone on cell 0, a treasure over cells 7 and 12.
    [Fact]
    public void CellDigBranches()
    {
        Open(6);
        var plain = Cell(4);
        // Digging an unmarked cell does nothing.
        plain.Dig(true);
        Assert.False(plain.Hole.enabled);

        // Digging a marked cell opens it, clears the mark and blocks marking it again.
        plain.PiratMark();
        plain.Dig(true);
        Assert.True(plain.Hole.enabled && !plain.IsMarked && !plain.CanMark);
        // From the corner of the 3 x 5 board the wave has 5 rings.
        var sand = plain.SandWind;
        // The 5 rings take 2 s, at 0.4 s per ring, on top of the sand effect's duration and start
        // lifetime.
        Assert.Equal(sand.duration + sand.startLifetime + 2f, GC.Builder.StartWaveSwamp(plain.transform.position), 3);
        // Once the wave has passed, the same cell can be marked and dug again.
        Run("wait 2.5");
        plain.PiratMark();
        plain.Dig(true);
        Assert.True(plain.Hole.enabled);

        // Digging a marked stone cell opens no hole but clears UnderStone, so the cell can be
        // marked again.
        var stone = Cell(0);
        var stoneObj = stone.Stone;
        stone.PiratMark();
        stone.Dig(false);
        Assert.False(stone.Hole.enabled);
        Assert.False(stone.UnderStone);
        Assert.True(stone.CanMark);

        // While the place is taken, a dig opens nothing, and the cell is neither marked nor
        // markable. Releasing the place makes it markable again.
        var busy = Cell(3);
        busy.PiratMark();
        busy.TackePlaceInterfere();
        busy.Dig(true);
        Assert.False(busy.Hole.enabled || busy.IsMarked || busy.CanMark);
        busy.ReleasePlaceInterfere();
        Assert.True(busy.CanMark);

        // Digging only cell 7 of the treasure leaves GetMass at zero, but the stone object is
        // destroyed by 2.1 s later. Digging cell 12 as well gives (0, 2) and locks both cells.
        Cell(7).PiratMark();
        Cell(12).PiratMark();
        Cell(7).Dig(false);
        Run("wait 2.1");
        Assert.Equal(Vector2.zero, GC.GetMass);
        Assert.True(stoneObj == null);
        Cell(12).Dig(false);
        Assert.False(Cell(7).CanMark || Cell(12).CanMark);
        Run("wait 2.1");
        Assert.Equal(new Vector2(0, 2), GC.GetMass);
    }
}
