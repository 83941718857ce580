/*
 * Builds the level-editor scene and the shapes of its pieces. The hole, stone and treasure prefabs
 * go under one holder, and the canvas gets a background, a level image and a start position. A
 * MainEditorLevelController is made first with the prefab and sprite arrays. The LevelGenerator
 * made next gets it as GC and is then stored as its Generator, so each points at the other. Shapes
 * are 7x7 grids that EditorShape builds from (row, column) offsets around the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The level editor: MainEditorLevelController with the solo game's treasure and stone prefabs and the
    /// background and level images; LevelGenerator lays Node holes on the canvas.</summary>
    public static void LevelEditor()
    {
        Kit.MainCamera();
        var prefabs = Kit.Holder();
        var hole = Kit.Ui("Hole", prefabs);
        hole.Add<Image>(i => i.sprite = Kit.Art("Hole"));
        hole.Add<Node>();
        var stone = Kit.Ui("Stone", prefabs);
        stone.Add<StoneController>(s =>
        {
            // Offsets (0,0) and (1,0) mark rows 3 and 4 of column 3: the centre and the cell below
            // it.
            s.Map = EditorShape(0, 0, 1, 0);
            s._Animator = stone.Add<Animator>();
            s.SpriteStone = Kit.Obj("Sprite", stone).Add<SpriteRenderer>(r => r.sprite = Kit.Art("Stone"));
            s.SpineAnimator = Kit.Skeleton("Spine", stone);
            s.Dust = Kit.Obj("Dust", stone).Add<ParticleSystem>();
        });
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        var back = Kit.Ui("Background", canvas).Add<Image>();
        var image = Kit.Ui("ImageLvl", canvas).Add<Image>();
        var start = Kit.Ui("StartGeneratePos", canvas, -550, 250).GetComponent<RectTransform>();
        var editor = Kit.Obj("Editor").Add<MainEditorLevelController>(c =>
        {
            // Index 0 of this array and of PrefabStone is null, so prefabs start at index 1;
            // Treasure covers the centre and the cell to its right, and the others cover only the
            // centre.
            c.PrefabTreasure = new[] { null, EditorTreasure<TreasureController>(prefabs, "Treasure", 0, 0, 0, 1),
                EditorTreasure<CoinController>(prefabs, "Coin", 0, 0), EditorTreasure<ShovelBonus>(prefabs, "ShovelBonus", 0, 0),
                EditorTreasure<DiamondShovelBonus>(prefabs, "DiamondShovelBonus", 0, 0) };
            c.PrefabStone = new[] { null, stone };
            c.BackSprite = new[] { Kit.Art("Beach"), Kit.Art("Sea") };
            c.ImageLvl = new[] { Kit.Art("Other"), Kit.Art("Island"), Kit.Art("Ship") };
        });
        editor.Generator = Kit.Ui("LevelGenerator", canvas).Add<LevelGenerator>(g =>
        {
            g.GC = editor;
            g.BackgroundVisible = back;
            g.VisibleImageLvl = image;
            g.HolePrefab = hole;
            g.StartGeneratePos = start;
            g.Offset = 100;
            g.Level = 1;
            g.IsGameOnTheBeach = true;
        });
    }

    /// <summary>A treasure prefab: its art (child 0) hidden until shown, the cells it covers as (row, column) offsets.</summary>
    static GameObject EditorTreasure<T>(GameObject holder, string name, params int[] cells) where T : TreasureController
    {
        var go = Kit.Ui(name, holder);
        var art = Kit.Ui("Art", go);
        art.Add<Image>(i => i.sprite = Kit.Art(name));
        art.SetActive(false);
        go.Add<T>(t => { t.Map = EditorShape(cells); t.Shiny = Kit.Obj("Shiny", go).Add<ParticleSystem>(); });
        return go;
    }

    static ArrayLayout EditorShape(params int[] cells)
    {
        var map = new ArrayLayout();
        for (int i = 0; i < 7; i++) map.rows[i].row = new bool[7];
        // Offsets are read in pairs and shifted by 3, so (0,1) lands on row 3, column 4; each
        // offset must lie in -3..3 and the count must be even, or the indexing goes out of range.
        for (int k = 0; k < cells.Length; k += 2) map.rows[cells[k] + 3].row[cells[k + 1] + 3] = true;
        return map;
    }
}
