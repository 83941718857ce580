/*
 * Builds the beach game against the pirate on an unscaled canvas, so every position is in world
 * units. A GameController2 gets the background, level images, the two bars, Go, the upper panel,
 * the scale, Peppa, the board builder, Dji and the pirate. The hole, treasure, stone, walker, big
 * board and dice prefabs are built under the inactive holder p. The dice's animator receives one
 * event per face, and each event shows that many shovels. The local functions MakeBar, Treasure,
 * Walker and Runner each repeat one wiring pattern.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The beach game against the pirate: board, Dji, pirate, dice, bars, scale; prefabs under Prefabs.</summary>
    public static void Game2()
    {
        Kit.MainCamera();
        var p = Kit.Holder();
        var gc = Kit.Obj("GameController").Add<GameController2>();
        // The canvas is not scaled here, so the bars at x ±7 and Go at y −4 are world units.
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        gc.BackgroundVisible = Kit.Ui("Background", canvas).Add<Image>();
        gc.VisibleImageLvl = Kit.Ui("ImageLvl", canvas).Add<Image>();
        gc.BackSprite = new[] { Kit.Art("Beach"), Kit.Art("Sea") };
        gc.ImagesLvl = new[] { Kit.Art("Other"), Kit.Art("Island"), Kit.Art("Ship") };
        // One bar-unit prefab under the holder is shared by both bars.
        var unit = Kit.Ui("BarUnit", p).Add<Image>().gameObject;
        Bar MakeBar(string name, float x)
        {
            var bar = Kit.Ui(name, canvas, x, 4).Add<Bar>(b => b.BarUnit = unit);
            bar._Bar = Kit.Ui("Units", bar.gameObject).transform;
            return bar;
        }
        gc.DjiBar = MakeBar("DjiBar", -7);
        gc.PirateBar = MakeBar("PirateBar", 7);
        // Go calls the controller's Dig directly; no GoButton component sits between them.
        gc.GoButton = Kit.Btn("Go", canvas, gc.Dig, 0, -4);
        gc._UpPanel = Kit.Ui("UpPanel", canvas, 0, 5).Add<UpPanel>(u => u._Animator = u.gameObject.Add<Animator>());
        var libra = Kit.Skeleton("Libra", null, 0, 4);
        gc.GameLibra = libra.gameObject.Add<Libra>(l => l._Animator = libra);
        // The two pan anchors sit at x −1 and 1 under the scale.
        gc.LibraDji = Kit.Ui("LibraDji", libra.gameObject, -1).GetComponent<RectTransform>();
        gc.LibraPirate = Kit.Ui("LibraPirate", libra.gameObject, 1).GetComponent<RectTransform>();
        var peppa = Kit.Skeleton("Peppa", null, -7, 0);
        gc.Peppa = peppa.gameObject.Add<PeppaGame>(x => x.Animator = peppa);
        var builder = gc.Builder = Kit.Obj("Board").Add<LevelBuilder2>(b => b.GC = gc);

        var hole = Kit.Btn("Hole", p);
        var hc = hole.gameObject.Add<HoleController2>();
        hole.onClick.AddListener(hc.Mark);
        // The hole's trigger is 0.8 world units square.
        hole.gameObject.Add<BoxCollider2D>(c => { c.size = new Vector2(0.8f, 0.8f); c.isTrigger = true; });
        hc.ImageCros = Kit.Obj("Cross", hole.gameObject).Add<SpriteRenderer>(s => s.enabled = false);
        hc.ShovelMark = Kit.Skeleton("ShovelMark", hole.gameObject);
        hc.Hole = Kit.Ui("Hole", hole.gameObject).Add<Image>(i => i.enabled = false);
        hc.HoleWithTreasure = Kit.Ui("HoleWithTreasure", hole.gameObject).Add<Image>(i => i.enabled = false);
        hc.Shiny = Particles("Shiny", hole.gameObject, true);
        hc.ParticleDig = Particles("ParticleDig", hole.gameObject, false);
        hc.SandWind = Particles("SandWind", hole.gameObject, false);
        builder.HolePrefab = hole.gameObject;

        // The columns give the cells in the middle row: Treasure covers 3 and 4, the others column
        // 3 alone.
        TreasureController2 Treasure(string name, TreasureController2.MyType type, params int[] cols)
        {
            var t = Kit.Obj(name, p).Add<TreasureController2>(x => { x._Type = type; x.Map = Shape(cols); });
            Kit.Obj("Image", t.gameObject).Add<SpriteRenderer>(s => s.sprite = Kit.Art(name)).gameObject.SetActive(false);
            t.Shiny = Particles("Shiny", t.gameObject, true);
            return t;
        }
        // Select turns the components into their GameObjects, and t?. keeps slot 0 null.
        gc.PrefabTreasure = new[] { null, Treasure("Treasure", TreasureController2.MyType.Treasure, 3, 4),
            Treasure("Coin", TreasureController2.MyType.Coin, 3), Treasure("ShovelBonus", TreasureController2.MyType.ShovelBonus, 3) }
            .Select(t => t?.gameObject).ToArray();

        var stone = Kit.Obj("Stone", p).Add<StoneController2>(s => s.Map = Shape(3));
        stone.SpriteStone = stone.gameObject.Add<SpriteRenderer>(s => s.sprite = Kit.Art("Stone"));
        stone.SpineAnimator = stone.gameObject.Add<Spine.Unity.SkeletonAnimation>();
        stone._Animator = stone.gameObject.Add<Animator>();
        // On the Fly clip, an event at 1 second is registered under the name CrashStone.
        stone._Animator.AddEvent("Fly", 1f, "CrashStone");
        stone.Dust = Particles("Dust", stone.gameObject, false);
        gc.PrefabStone = new[] { null, stone.gameObject };

        GameObject Walker(string name, System.Action<Spine.Unity.SkeletonAnimation> add)
        {
            // Walkers start at (9, −3), the same point the crab's StartPos and the tortoise's
            // StartLocalPosX use.
            var s = Kit.Skeleton(name, p, 9, -3);
            s.tag = "DisturbPerson";
            s.gameObject.Add<BoxCollider2D>(c => { c.size = new Vector2(0.6f, 0.6f); c.isTrigger = true; });
            add(s);
            return s.gameObject;
        }
        gc.PrefabsInterfere = new[] {
            Walker("Crab", s => s.gameObject.Add<Crabs>(c => { c.Animator = s; c.StartPos = new Vector2(9, -3); c.MaxPosX = 3; c.MaxPosY = 2; })),
            Walker("Tortoise", s => s.gameObject.Add<Tortoise>(t => { t.Animator = s; t.MaxPosY = 2; t.StartLocalPosX = 9; })) };
        gc.BigBoard = Kit.Obj("BigBoard", p).Add<BigBoard>().gameObject;

        // Colliders made here start disabled.
        Collider2D Runner(GameObject go) => go.Add<BoxCollider2D>(c => { c.size = new Vector2(0.5f, 0.5f); c.isTrigger = true; c.enabled = false; });
        var dji = Kit.Skeleton("Dji", null, -6, -3);
        // Dji and the pirate share the board builder and each get a disabled Runner collider.
        gc.Dji = dji.gameObject.Add<DjiController2>(d => { d.Animator = dji; d.lvl = builder; d.Col = Runner(d.gameObject); });
        var pirate = Kit.Skeleton("Pirate", null, 6, -3);
        gc.Pirate = pirate.gameObject.Add<Pirate>(x => { x.Animator = pirate; x.lvl = builder; x.Col = Runner(x.gameObject); x.PirateBar = gc.PirateBar; });

        var dice = Kit.Obj("Dice", p, -4, 0).Add<Dice>();
        dice.mCanvas = dice.gameObject.Add<Canvas>();
        dice._Animator = dice.gameObject.Add<Animator>();
        dice.Side = Kit.Obj("Side", dice.gameObject).transform;
        dice.Icons = new[] { dice.Side.gameObject.Add<SpriteRenderer>() };
        dice.DjiIcon = Kit.Art("DjiIcon");
        dice.PirateIcon = Kit.Art("PirateIcon");
        for (int i = 0; i < 6; i++)
            Kit.Obj("DiceShovel", dice.gameObject, i * 0.3f - 0.75f, 1).Add<DiceShovel>().gameObject.SetActive(false);
        for (int n = 1; n <= 6; n++)
        {
            // k copies n so that each lambda keeps its own count instead of sharing the loop
            // variable.
            int k = n;
            // Events "1" to "6" fire at 1.5 seconds; each shows the first k shovels, inactive ones
            // included, in hierarchy order. Event "3" shows the shovels at −0.75, −0.45 and −0.15.
            dice._Animator.AddEvent(k.ToString(), 1.5f, a => { foreach (var s in a.GetComponentsInChildren<DiceShovel>(true).Take(k)) s.gameObject.SetActive(true); });
        }
        gc.Dice = dice.gameObject;
    }
}
