/*
 * Adds the Settings button and its panel to the given canvas and returns the SettingsPanel. The
 * button opens the panel, and the Lang button shows a list that slides downward. Each toggle
 * carries a component tied to a setting or a language. SettingToggle makes every toggle with an
 * Image as its target graphic.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The Settings button and its panel (blocker, sound and vibration toggles, the hidden music one,
    /// the language button with its sliding list of language toggles); Escape toggles it where pauseByKey.</summary>
    public static SettingsPanel Settings(GameObject canvas, bool pauseByKey)
    {
        var open = Kit.Btn("Settings", canvas, null, 850, 450);
        open.gameObject.Add<ButtonClickSound>();
        var root = Kit.Ui("SettingsPanel", canvas);
        var blocker = Kit.Ui("Blocker", root);
        blocker.Add<Image>();
        blocker.Add<CanvasBlocker>();
        var pannel = Kit.Ui("Pannel", root);
        var panel = root.Add<SettingsPanel>(p => { p.pannel = (RectTransform)pannel.transform; p.blocker = blocker; });
        // Only callers passing true, such as Map, get Escape handling.
        if (pauseByKey) root.Add<ShowPauseByKey>();
        open.onClick.AddListener(panel.OpenSettingsPannel);
        var y = 150;
        foreach (var type in new[] { AudioToggle.Toggles.Sounds, AudioToggle.Toggles.Vibro, AudioToggle.Toggles.Music })
        {
            // y drops by 100 before each use, placing Sounds at 50, Vibro at -50 and Music at
            // -150.
            var toggle = SettingToggle(type.ToString(), pannel, -150, y -= 100);
            toggle.gameObject.Add<AudioToggle>(t => t.ToggleType = type);
        }
        var lang = Kit.Btn("Lang", pannel, null, 150, 50);
        lang.gameObject.Add<ButtonClickSound>();
        lang.gameObject.Add<LangButton>(b => b.lang_array = new[] { Kit.Art("English"), Kit.Art("Russian") });
        var slider = Kit.Ui("LangSlider", pannel);
        ((RectTransform)slider.transform).sizeDelta = new Vector2(150, 300);
        var sliding = slider.Add<SlidingPanel>(s => s.slide_direction = new Vector2(0, -1));
        lang.onClick.AddListener(sliding.ShowMenu);
        var content = Kit.Ui("Content", Kit.Ui("Scroll", slider));
        content.transform.parent.gameObject.Add<ScrollRect>(s => s.content = (RectTransform)content.transform);
        // The shared ToggleGroup lets only one language toggle be on at a time.
        var group = content.Add<ToggleGroup>();
        foreach (var language in Languages.languages.Keys)
        {
            // Each language sits 100 lower per enum value: English at 0 and Russian at -100.
            var toggle = SettingToggle(language.ToString(), content, 0, -100 * (int)language);
            toggle.group = group;
            ((Image)toggle.targetGraphic).sprite = Kit.Art(language.ToString());
            toggle.gameObject.Add<LangToggle>(t => t.lang = language);
        }
        return panel;
    }

    static Toggle SettingToggle(string name, GameObject parent, float x, float y)
    {
        var go = Kit.Ui(name, parent, x, y);
        // The language loop casts targetGraphic back to Image, which holds because the target is
        // set to an Image here.
        var toggle = go.Add<Toggle>(t => t.targetGraphic = go.Add<Image>());
        go.Add<ButtonClickSound>();
        return toggle;
    }
}
