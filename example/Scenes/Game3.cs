/*
 * Builds the sea game: a world canvas scaled to 0.01 holds the background, level image, board
 * builder, upper panel and Go button, while ships, bars and characters are roots in world units. A
 * GameController3 receives every part, and the board builder receives the hole prefab. Prefabs for
 * holes, treasures, the stone, walkers, the big board, the cannonball and the dice stay under the
 * inactive holder. Both cannons share one cannonball prefab. The dice's animator events show
 * shovels by child index. Treasure3, Cannon3 and Bar3 build the repeated parts.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The sea game: a board of holes on a world canvas (0.01 units a pixel), the two ships' cannons,
    /// Dji, the pirate, the host, the scale, the bars and the Go button; prefabs kept under an inactive holder.</summary>
    public static void Game3()
    {
        Kit.MainCamera();
        var prefabs = Kit.Holder();
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        // At 0.01, ImageLvl at y 300 sits 3 world units up and Go at −430 sits 4.3 down.
        canvas.transform.localScale = Vector3.one * 0.01f;
        var gc = Kit.Obj("GameController").Add<GameController3>();
        gc.BackgroundVisible = Kit.Ui("Background", canvas).Add<Image>();
        gc.VisibleImageLvl = Kit.Ui("ImageLvl", canvas, 0, 300).Add<Image>();
        gc.BackSprite = new[] { Kit.Art("Beach"), Kit.Art("Sea") };
        gc.ImagesLvl = new[] { Kit.Art("Other"), Kit.Art("Island"), Kit.Art("Ship") };

        var hole = Kit.Btn("Hole", prefabs);
        var hc = hole.gameObject.Add<HoleController3>();
        hole.onClick.AddListener(hc.Mark);
        // The hole's visuals go under AnimatedChild, and the particles go on the hole itself.
        hole.gameObject.Add<Animator>();
        var anim = Kit.Obj("AnimatedChild", hole.gameObject);
        hc.AnimatedChild = anim.transform;
        hc.Box = Kit.Ui("Box", anim).Add<Image>();
        hc.Hole = Kit.Ui("Hole", anim).Add<Image>(i => i.enabled = false);
        hc.HoleWithTreasure = Kit.Ui("HoleWithTreasure", anim).Add<Image>(i => i.enabled = false);
        hc.ImageCros = Kit.Obj("Cross", anim).Add<SpriteRenderer>(s => s.enabled = false);
        hc.ShovelMark = Kit.Skeleton("ShovelMark", anim);
        // Shiny keeps the default looping; dig and sand wind are set to play once.
        hc.Shiny = Kit.Obj("Shiny", hole.gameObject).Add<ParticleSystem>();
        hc.ParticleDig = Kit.Obj("ParticleDig", hole.gameObject).Add<ParticleSystem>(p => p.loop = false);
        hc.SandWind = Kit.Obj("SandWind", hole.gameObject).Add<ParticleSystem>(p => p.loop = false);
        // The builder gets its controller and hole prefab in the same initialiser, before any
        // other code can reach it.
        var builder = gc.Builder = Kit.Ui("Builder", canvas, 0, -50).Add<LevelBuilder3>(b => { b.GC = gc; b.HolePrefab = hole.gameObject; });

        // Only Treasure has a big hole and covers columns 3 and 4; the coin and shovel bonus cover
        // column 3.
        gc.PrefabTreasure = new[] { null, Treasure3("Treasure", prefabs, TreasureController3.MyType.Treasure, true, 3, 4),
            Treasure3("Coin", prefabs, TreasureController3.MyType.Coin, false, 3), Treasure3("ShovelBonus", prefabs, TreasureController3.MyType.ShovelBonus, false, 3) };
        var stone = Kit.Obj("Stone", prefabs).Add<StoneController3>(s => s.Map = Shape(3));
        stone._Animator = stone.gameObject.Add<Animator>();
        stone.SpineAnimator = stone.gameObject.Add<SkeletonAnimation>();
        stone.SpriteStone = Kit.Obj("Sprite", stone.gameObject).Add<SpriteRenderer>();
        stone.Dust = Kit.Obj("Dust", stone.gameObject).Add<ParticleSystem>(p => p.loop = false);
        gc.PrefabStone = new[] { null, stone.gameObject };
        var crab = Kit.Skeleton("Crab", prefabs);
        var tortoise = Kit.Skeleton("Tortoise", prefabs);
        gc.PrefabsInterfere = new[] { crab.gameObject.Add<Crabs>(c => c.Animator = crab).gameObject,
            tortoise.gameObject.Add<Tortoise>(t => t.Animator = tortoise).gameObject };
        gc.BigBoard = Kit.Obj("BigBoard", prefabs).Add<BigBoard>().gameObject;

        // One cannonball prefab at a 45 angle serves both cannons.
        var ball = Kit.Obj("Cannonball", prefabs).Add<Cannonball>(b => b.Angle = 45);
        ball.gameObject.Add<SpriteRenderer>();
        // Dji's ship is at x −7 and the pirate's at 7, both at y 2.
        gc.CannonDji = Cannon3("CannonDji", -7, ball.gameObject, true);
        gc.CannonPirate = Cannon3("CannonPirate", 7, ball.gameObject, false);

        var unit = Kit.Obj("BarUnit", prefabs);
        unit.Add<SpriteRenderer>();
        // The bars are roots at x ±8.3 in world units, outside the canvas.
        gc.DjiBar = Bar3("DjiBar", -8.3f, unit);
        gc.PirateBar = Bar3("PirateBar", 8.3f, unit);
        var dji = Kit.Skeleton("Dji", null, -7.5f, -2.5f);
        // The Dji and pirate colliders start disabled.
        gc.Dji = dji.gameObject.Add<DjiController3>(d => { d.Animator = dji; d.lvl = builder; d.Col = dji.gameObject.Add<BoxCollider2D>(c => c.enabled = false); });
        var pirate = Kit.Skeleton("Pirate", null, 7.5f, -2.5f);
        gc.Pirate = pirate.gameObject.Add<Pirate3>(p => { p.Animator = pirate; p.lvl = builder; p.PirateBar = gc.PirateBar; p.Col = pirate.gameObject.Add<BoxCollider2D>(c => c.enabled = false); });
        var peppa = Kit.Skeleton("Peppa", null, -5.5f, -3.5f);
        gc.Peppa = peppa.gameObject.Add<PeppaGame>(p => p.Animator = peppa);
        var libra = Kit.Skeleton("Libra", null, 0, 3.8f);
        gc.GameLibra = libra.gameObject.Add<Libra>(l => l._Animator = libra);
        gc.LibraDji = Kit.Ui("LibraDji", libra.gameObject, -1, -0.3f).GetComponent<RectTransform>();
        gc.LibraPirate = Kit.Ui("LibraPirate", libra.gameObject, 1, -0.3f).GetComponent<RectTransform>();
        var up = Kit.Ui("UpPanel", canvas, 0, 480);
        gc._UpPanel = up.Add<UpPanel>(u => u._Animator = up.Add<Animator>());
        gc.GoButton = Kit.Btn("GoButton", canvas, gc.Dig, 0, -430);

        // The dice waits in the holder at (−4, −3) with its own canvas and animator.
        var dice = Kit.Obj("Dice", prefabs, -4, -3).Add<Dice3>();
        dice.mCanvas = dice.gameObject.Add<Canvas>();
        dice._Animator = dice.gameObject.Add<Animator>();
        dice.Side = Kit.Obj("Side", dice.gameObject).transform;
        dice.Icons = new[] { dice.Side.gameObject.Add<SpriteRenderer>() };
        dice.DjiIcon = Kit.Art("DjiIcon");
        dice.PirateIcon = Kit.Art("PirateIcon");
        var shovels = Kit.Obj("Shovels", dice.gameObject);
        for (int i = 1; i <= 6; i++)
        {
            // The shovels sit at x 0.3 to 1.8 and start hidden; their creation order is the child
            // order the events below rely on.
            Kit.Obj("Shovel" + i, shovels, i * 0.3f).Add<DiceShovel3>().gameObject.SetActive(false);
            int n = i;
            dice._Animator.AddEvent(n.ToString(), 1.5f, a =>
            {
                // Shovels is found by name and its first n children are shown by index, so event
                // "2" shows Shovel1 and Shovel2.
                for (int k = 0; k < n; k++) a.transform.Find("Shovels").GetChild(k).gameObject.SetActive(true);
            });
        }
        gc.Dice = dice.gameObject;
    }

    /// <summary>
    /// Each treasure has a hidden image child. With bigHole it also gets a hidden BigHole sprite,
    /// which only the big treasure uses.
    /// </summary>
    static GameObject Treasure3(string name, GameObject prefabs, TreasureController3.MyType type, bool bigHole, params int[] cells)
    {
        var t = Kit.Obj(name, prefabs).Add<TreasureController3>(c => { c._Type = type; c.Map = Shape(cells); });
        Kit.Obj("Image", t.gameObject).Add<SpriteRenderer>().gameObject.SetActive(false);
        t.Shiny = Kit.Obj("Shiny", t.gameObject).Add<ParticleSystem>();
        if (bigHole)
        {
            t.BigHole = Kit.Obj("BigHole", t.gameObject);
            t.BigHole.Add<SpriteRenderer>();
            t.BigHole.SetActive(false);
        }
        return t.gameObject;
    }

    /// <summary>
    /// CannonEnd sits 1 unit toward the middle: +1 for Dji's ship on the left, −1 for the pirate's
    /// on the right, at 0.5 up.
    /// </summary>
    static Cannon Cannon3(string name, float x, GameObject ball, bool dji)
    {
        var ship = Kit.Skeleton(name, null, x, 2);
        return ship.gameObject.Add<Cannon>(c =>
        {
            c.CannonAnimator = ship;
            c.BoomParticle = Kit.Obj("Boom", ship.gameObject).Add<ParticleSystem>(p => p.loop = false);
            c.PrefabCannonball = ball;
            c.CannonEnd = Kit.Obj("CannonEnd", ship.gameObject, dji ? 1 : -1, 0.5f).transform;
            c.IsDjiCannon = dji;
        });
    }

    /// <summary>
    /// A root bar in world units with a Units child that holds the stacked units.
    /// </summary>
    static Bar Bar3(string name, float x, GameObject unit)
    {
        var bar = Kit.Obj(name, null, x, 0).Add<Bar>(b => b.BarUnit = unit);
        bar._Bar = Kit.Obj("Units", bar.gameObject).transform;
        return bar;
    }
}
