// The level editor (scene LevelEditor) loads, edits and saves a level.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the LevelEditor scene through LevelGenerator commands and reads its child Node grid by
/// position. Levels are compared through Contents, a one-line summary of disabled, treasure and
/// stone cells. The first test writes a level file under a temporary data path, loads, edits,
/// saves, reads back and reloads it. The other two generate an empty board and check which
/// placements are refused and what the NodeData snapshot reports.
/// </summary>
public class EditorTests : GameTest
{
    /// <summary>
    /// A method name and its arguments are appended to form a call command.
    /// </summary>
    const string G = "call Canvas/LevelGenerator LevelGenerator.";

    static LevelGenerator Generator { get { return Host.Find("Canvas/LevelGenerator").GetComponent<LevelGenerator>(); } }

    /// <summary>
    /// Cells are children in row order, index x * columns + y; generated boards have 12 columns,
    /// the loaded 3-by-4 level passes 4.
    /// </summary>
    static Node At(int x, int y, int columns = 12) { return Generator.transform.GetChild(x * columns + y).GetComponent<Node>(); }

    static string Contents(System.Collections.Generic.IEnumerable<NodeData> nodes)
    {
        // Example: the treasure at (1, 0) with type Treasure and rotation 1 prints "10:Treasure1";
        // a disabled cell prints "00:off".
        return string.Join(" ", nodes.Where(n => !n.Enable || n.HasTreasure || n.HasStone).Select(n => n.Index.x + "" + n.Index.y + ":" +
            (n.Enable ? "" : "off") + (n.HasTreasure ? n.typeTreasure + "" + (int)n.rotationTreasure : "") + (n.HasStone ? "Stone" + (int)n.rotationStone : "")));
    }

    [Fact]
    public void LoadEditSaveAndReload()
    {
        // The path is restored and the directory deleted in finally, so later tests see the
        // original data path even when an assert fails.
        var data = Application.dataPath;
        var dir = Directory.CreateTempSubdirectory("editor").FullName;
        try
        {
            Directory.CreateDirectory(Path.Combine(dir, "Resources", "Levels"));
            // A 3-by-4 field with (0, 0) disabled, a treasure anchored at (1, 0) and a stone at
            // (0, 2).
            File.WriteAllText(Path.Combine(dir, "Resources", "Levels", "5$2.json"), "{\"startPosX\":-150,\"startPosY\":100,\"offset\":100," +
                "\"sixeField\":{\"x\":3,\"y\":4},\"Back\":1,\"ImageLvl\":2,\"node\":[{\"Enable\":false,\"Index\":{\"x\":0,\"y\":0}}," +
                "{\"Enable\":true,\"HasTreasure\":true,\"Index\":{\"x\":1,\"y\":0},\"typeTreasure\":1,\"rotationTreasure\":1}," +
                "{\"Enable\":true,\"HasStone\":true,\"Index\":{\"x\":0,\"y\":2},\"typeStone\":1,\"rotationStone\":1}]}");
            Application.dataPath = dir;
            Run("scene LevelEditor", G + "Level 5", G + "Load", G + "ChangeBackgroundAndImageLvl");
            Assert.Equal("Sea", Host.Find("Canvas/Background").GetComponent<Image>().sprite.name);
            var image = Host.Find("Canvas/ImageLvl").GetComponent<Image>();
            Assert.True(image.enabled && image.sprite.name == "Ship");
            Assert.Equal(12, Generator.transform.childCount);
            Assert.False(At(0, 0, 4).gameObject.activeSelf);
            // The treasure at (1, 0) also covers (2, 0), so both cells share one tr; the stone at
            // (0, 2) covers (0, 1).
            Assert.Same(At(1, 0, 4).tr, At(2, 0, 4).tr);
            Assert.True(At(0, 1, 4).UnderStone);

            // Children 7, 5 and 11 are (1, 3), (1, 1) and (2, 3) in the 4-column grid.
            Run("call Canvas/LevelGenerator/7 Node.SetTreasure 2 0", "call Canvas/LevelGenerator/5 Node.SetTreasure 1 0",
                "call Canvas/LevelGenerator/11 Node.Enble false", "call Canvas/LevelGenerator/11 Node.EUpdate", G + "Save");
            // The covered cells (2, 0) and (0, 1) do not appear, as the saved data does not mark
            // them as holding a treasure or stone.
            const string saved = "00:off 02:Stone1 10:Treasure1 11:Treasure0 13:Coin0 23:off";
            var level = JsonLvl.ReadLevel(5, true);
            Assert.Equal(12, level.node.Length);
            Assert.Equal(saved, Contents(level.node));
            Assert.Equal(Background.Sea, level.Back);

            Run("scene LevelEditor", G + "Level 5", G + "Load");
            // Reloading gives the same summary, with the loaded treasure and the two new ones.
            Assert.Equal(saved, Contents(Generator.GetComponentsInChildren<Node>(true).Select(n => (NodeData)n)));
            Assert.Equal(3, Generator.GetComponentsInChildren<TreasureController>().Length);
        }
        finally
        {
            Application.dataPath = data;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void PlacementsAreRefusedOffTheBoardOnDisabledOrTakenCells()
    {
        // Sets up a disabled cell, a treasure at (1, 1) and a stone at (3, 5); the four placements
        // after it must all be refused.
        Run("scene LevelEditor", G + "Generate");
        At(0, 0).Enble = false;
        At(0, 0).EUpdate();
        At(1, 1).SetTreasure(1, 1);
        At(3, 5).SetStone(1, 0);

        At(0, 11).SetTreasure(1, 0);
        At(0, 1).SetTreasure(1, 2);
        At(2, 1).SetTreasure(2, 0);
        At(2, 5).SetStone(1, 0);

        Assert.Equal(new[] { true, false, false, false }, new[] { At(1, 1), At(0, 11), At(0, 1), At(2, 1) }.Select(n => n.HasTreasure));
        Assert.Single(Generator.GetComponentsInChildren<TreasureController>());
        Assert.Single(Generator.GetComponentsInChildren<StoneController>());
        Assert.False(At(2, 5).HasStone || At(2, 5).UnderStone);
        // Rotation 1 at (2, 6) fits, and its second cell (2, 5) becomes covered.
        At(2, 6).SetStone(1, 1);
        Assert.True(At(2, 6).HasStone && At(2, 5).UnderStone);
    }

    [Fact]
    public void SnapshotFollowsLivingObjectsAndCoveredCellsStayOn()
    {
        Run("scene LevelEditor", G + "Generate");
        At(3, 5).SetStone(1, 0);
        At(1, 1).SetTreasure(1, 1);
        // Each conversion to NodeData takes a snapshot at that moment, so later checks convert
        // again.
        NodeData anchor = At(3, 5), covered = At(4, 5);
        Assert.True(anchor.HasStone && anchor.UnderStone && anchor.typeStone == TypeStone.Stone);
        Assert.True(!covered.HasStone && covered.UnderStone && covered.Index.x == 4 && covered.Index.y == 5);

        // Disabling a covered cell is refused: it stays enabled and active.
        At(4, 5).Enble = false;
        At(4, 5).EUpdate();
        Assert.True(At(4, 5).Enble && At(4, 5).gameObject.activeSelf);

        // Removing the stone frees its covered cell.
        At(3, 5).RemoveStone();
        Assert.False(((NodeData)At(4, 5)).UnderStone);
        // (2, 1) is only covered by the treasure at (1, 1), so removing there leaves the treasure
        // in place.
        At(2, 1).RemoveTreasure();
        Assert.True(At(1, 1).HasTreasure);
        // Disabling the anchor cell drops its treasure and hides the cell.
        At(1, 1).Enble = false;
        At(1, 1).EUpdate();
        NodeData off = At(1, 1);
        Assert.False(off.Enable || off.HasTreasure || At(1, 1).gameObject.activeSelf);
    }
}
