/*
 * Builds the solo game scene in code: a camera, an inactive holder that keeps the prefabs asleep,
 * a canvas scaled to 0.01, and a GameController whose fields are wired to the background, board,
 * counters, Go button, characters and prefabs. The hole, stone, treasure, crab, tortoise and big
 * board prefabs are assembled under the holder and handed to the controller or the board builder.
 * The dialog is built before the stone because the stone prefab holds a reference to it. Off,
 * Layout and Treasure are small helpers for hidden images, cell shapes and treasure prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The solo game (GameController): a world-space board of holes, Dji, the parrot, the counters,
    /// Go, the diamond shovel dialog, and the treasure, stone, interferer and big board prefabs (those the
    /// builder parents to the board keep their world scale, so they carry the canvas's 0.01).</summary>
    public static void Game()
    {
        Kit.MainCamera();
        var prefabs = Kit.Holder();
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        // At 0.01, a canvas child at local y 450, such as UpPanel, sits 4.5 world units up.
        canvas.transform.localScale = Vector3.one * 0.01f;
        var gc = Kit.Obj("GameController").Add<GameController>();
        gc.BackgroundVisible = Kit.Ui("Background", canvas).Add<Image>();
        gc.BackSprite = new[] { Kit.Art("Beach"), Kit.Art("Sea") };
        var board = Kit.Ui("Board", canvas).Add<LevelBuilder>(b => b.GC = gc);
        gc.Builder = board;

        var hb = Kit.Btn("Hole", prefabs);
        var hole = hb.gameObject.Add<HoleController>();
        // Tapping the hole calls Mark, as an inspector listener would.
        hb.onClick.AddListener(hole.Mark);
        // The 60 by 60 size is in the hole's own units, under the 0.01 canvas scale once placed on
        // the board.
        hb.gameObject.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(60, 60); });
        hole.ImageCros = Off("Cross", hb.gameObject);
        hole.Hole = Off("Hole", hb.gameObject);
        hole.HoleWithTreasure = Off("HoleWithTreasure", hb.gameObject);
        hole.Shiny = Particles("Shiny", hb.gameObject, true);
        hole.ParticleDig = Particles("Dig", hb.gameObject);
        hole.SandWind = Particles("SandWind", hb.gameObject);
        board.HolePrefab = hb.gameObject;

        var dialog = Kit.Ui("DiamondShovelUseDialog", canvas).Add<DiamondShovelUseDialog>(d => { d.UpPosY = 150; d.DownPosY = -150; });
        // The dialog root itself gets an image and button, so a tap on its background hides it.
        var close = dialog.gameObject.Add<Image>().gameObject.Add<Button>();
        close.onClick.AddListener(() => dialog.gameObject.SetActive(false));
        dialog.DialogImage = Kit.Ui("Use", dialog.gameObject).transform as RectTransform;
        var use = Kit.Btn("Use", dialog.DialogImage.gameObject, dialog.Use);
        // UnityEvent listeners run in the order they are added, so Use runs first and the dialog
        // is hidden afterwards; Buy below leaves the dialog open.
        use.onClick.AddListener(() => dialog.gameObject.SetActive(false));
        dialog.DialogBuy = Kit.Ui("Buy", dialog.gameObject).transform as RectTransform;
        Kit.Btn("Buy", dialog.DialogBuy.gameObject, dialog.BuyDShovel);
        // The dialog starts hidden; the stone prefab keeps a reference to it.
        dialog.gameObject.SetActive(false);

        var sb = Kit.Btn("Stone", prefabs);
        sb.transform.localScale = Vector3.one * 0.01f;
        // Layout(1) is a single cell: column 3 of the middle row.
        var stone = sb.gameObject.Add<StoneController>(s => { s.Dialog = dialog; s.Map = Layout(1); });
        sb.onClick.AddListener(stone.OnDown);
        stone._Animator = sb.gameObject.Add<Animator>();
        stone.SpriteStone = Kit.Obj("Sprite", sb.gameObject).Add<SpriteRenderer>(r => r.sprite = Kit.Art("Stone"));
        stone.SpineAnimator = Kit.Skeleton("Spine", sb.gameObject);
        stone.Dust = Particles("Dust", sb.gameObject);
        // Slot 0 is left null; the stone prefab sits at index 1.
        gc.PrefabStone = new[] { null, sb.gameObject };

        // Treasure covers two cells, columns 3 and 4; the coin and the two shovel bonuses cover
        // column 3 alone.
        gc.PrefabTreasure = new[] { null, Treasure<TreasureController>("Treasure", prefabs, 2),
            Treasure<CoinController>("Coin", prefabs, 1), Treasure<ShovelBonus>("ShovelBonus", prefabs, 1),
            Treasure<DiamondShovelBonus>("DiamondShovelBonus", prefabs, 1) };

        var crab = Kit.Skeleton("Crab", prefabs);
        crab.gameObject.Add<Crabs>(c => { c.Animator = crab; c.MaxPosX = 350; c.MaxPosY = 150; c.Speed = 300; });
        var tortoise = Kit.Skeleton("Tortoise", prefabs, 9);
        tortoise.gameObject.Add<Tortoise>(t => { t.Animator = tortoise; t.MaxPosY = 200; });
        foreach (var go in new[] { crab.gameObject, tortoise.gameObject })
        {
            // The crab and tortoise share the DisturbPerson tag, the same 0.01 scale as the
            // board's prefabs, and a 60 by 60 trigger.
            go.tag = "DisturbPerson";
            go.transform.localScale = Vector3.one * 0.01f;
            go.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(60, 60); });
        }
        gc.PrefabsInterfere = new[] { crab.gameObject, tortoise.gameObject };

        var big = Kit.Obj("BigBoard", prefabs, 0, 1);
        big.Add<SpriteRenderer>(r => r.sprite = Kit.Art("BigBoard"));
        // The 10 by 1 box, raised by 0.5, spans local y 0 to 1, so its bottom edge sits at the
        // object's origin.
        big.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(10, 1); c.offset = new Vector2(0, 0.5f); });
        big.Add<BigBoard>();
        gc.BigBoard = big;

        var up = Kit.Ui("UpPanel", canvas, 0, 450);
        gc._UpPanel = up.Add<UpPanel>(p => p._Animator = up.Add<Animator>());
        gc.TreasureText = Kit.Label("Treasure", up, "", -300);
        gc.CoinText = Kit.Label("Coins", up, "", -100);
        gc.ShovelText = Kit.Label("Shovels", up, "", 100);
        gc.DiamondShovelText = Kit.Label("DiamondShovels", up, "", 300);
        gc.GoButton = Kit.Btn("Go", canvas, null, 700, -400);
        gc.GoButton.onClick.AddListener(gc.GoButton.gameObject.Add<GoButton>().Dig);

        // Dji, Peppa and the parrot are roots placed in world units, outside the scaled canvas.
        var dji = Kit.Skeleton("Dji", null, -5, 1.5f);
        gc.Dji = dji.gameObject.Add<DjiController>(d => { d.Animator = dji; d.lvl = board; });
        // Dji's trigger starts disabled.
        gc.Dji.Col = dji.gameObject.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(0.5f, 0.5f); c.enabled = false; });
        var peppa = Kit.Skeleton("Peppa", null, -7, -3);
        gc.Peppa = peppa.gameObject.Add<PeppaGame>(p => p.Animator = peppa);
        var path = Kit.Obj("ParrotPath");
        var parrot = Kit.Skeleton("Parrot", null, 6, 3.5f);
        gc._Parrot = parrot.gameObject.Add<Parrot>(p => { p.Animator = parrot;
            // The parrot's path has two points under ParrotPath, at x 3 and −3.
            p.Path = new[] { Kit.Obj("0", path, 3, 0).transform, Kit.Obj("1", path, -3, 0).transform }; });
        parrot.gameObject.Add<BoxCollider2D>(c => { c.isTrigger = true; c.size = new Vector2(0.5f, 0.5f); });
    }

    /// <summary>
    /// Creates a canvas child whose Image starts disabled.
    /// </summary>
    static Image Off(string name, GameObject parent) { return Kit.Ui(name, parent).Add<Image>(i => i.enabled = false); }

    /// <summary>A 7x7 shape with `width` cells in the middle row from the centre.</summary>
    static ArrayLayout Layout(int width) { return Shape(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Range(3, width))); }

    /// <summary>
    /// The TreasureController constraint gives every type here the Map and Shiny members. The image
    /// child starts inactive.
    /// </summary>
    static GameObject Treasure<T>(string name, GameObject prefabs, int width) where T : TreasureController
    {
        var t = Kit.Ui(name, prefabs).Add<T>(x => x.Map = Layout(width));
        t.transform.localScale = Vector3.one * 0.01f;
        Kit.Ui("Image", t.gameObject).Add<Image>(i => i.sprite = Kit.Art(name)).gameObject.SetActive(false);
        t.Shiny = Particles("Shiny", t.gameObject, true);
        return t.gameObject;
    }
}
