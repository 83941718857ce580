/*
 * Builds the map scene: a scrolling content holding lines and 30 level buttons, a Boat and a
 * MapManager given those parents, a menu button, and the settings with Escape handling on. Level i
 * sits at x = i*450, with odd levels at y -250 and even ones at 150, so level 3 is at (1350,
 * -250).
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The map: 30 chests (odd on the beach, even at sea) on a scrolling content, the boat with its
    /// dotted path, a button back to the menu and the settings (Escape toggles them).</summary>
    public static void Map()
    {
        Kit.MainCamera();
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        Banner(canvas);
        var content = Kit.Ui("Content", Kit.Ui("Scroll", canvas));
        // The ScrollRect sits on the Scroll object, which is the parent of content.
        content.transform.parent.gameObject.Add<ScrollRect>(s => s.content = (RectTransform)content.transform);
        var lines = Kit.Ui("Lines", content);
        var levels = Kit.Ui("Levels", content);
        var line = Kit.Ui("Line", Kit.Holder());
        line.Add<Image>();
        // WherePlay is non-public, so it is looked up once through reflection and then set on
        // every button.
        var wherePlay = typeof(LevelButton).GetField("WherePlay", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int i = 1; i <= 30; i++)
        {
            var level = Kit.Btn(i.ToString(), levels, null, i * 450, i % 2 == 1 ? -250 : 150);
            level.GetComponent<Image>().sprite = Kit.Art("ChestClosed");
            var button = level.gameObject.Add<LevelButton>(b =>
            {
                b.Firework = Kit.Obj("Firework", level.gameObject, 0, 100).Add<ParticleSystem>();
                b.Shiny = Kit.Obj("Shiny", level.gameObject).Add<ParticleSystem>();
                b.CheastOpenEmpty = Kit.Art("ChestOpenEmpty");
                b.CheastOpenFull = Kit.Art("ChestOpenFull");
                // i % 2 becomes a value of the field's own enum type: level 3 gets 1 and level 4
                // gets 0.
                wherePlay.SetValue(b, System.Enum.ToObject(wherePlay.FieldType, i % 2));
            });
            level.onClick.AddListener(button.SetLevel);
        }
        Kit.Ui("Boat", content).Add<Boat>(b => { b.LevelParent = levels.transform; b.LineParent = lines.transform; b.Line = line; b.IntervalLine = 160; });
        Kit.Obj("MapManager").Add<MapManager>(m => { m.ContentMap = (RectTransform)content.transform; m.Levels = levels.transform; });
        Kit.Btn("Menu", canvas, null, -850, 450).gameObject.Add<GoToSceneButton>(b => b.target = FenveFen.Scenes.MainMenu);
        Settings(canvas, true);
    }
}
