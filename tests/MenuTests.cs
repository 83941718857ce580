// The menus: Play, the map, choosing a level, settings, the quit menu, the hand hint and the
// loading overlay, with the rules they rest on (LevelButton states, AudioToggle, LangToggle).
using System.Linq;
using System.Text.RegularExpressions;
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Panel is the settings panel's path as the scene names it. Levels is a prefix that takes a
    /// level number, so Levels + 3 addresses the third level button.
    /// </summary>
    const string Panel = "Canvas/SettingsPanel/Pannel", Levels = "Canvas/Scroll/Content/Levels/";

    /// <summary>
    /// The harness has already booted the game by this point, so this constructor only adds its own
    /// scenes and lets the menu settle before each test acts.
    /// </summary>
    public MenuTests()
    {
        // Scenes tested elsewhere: here only the switch to them counts.
        foreach (var name in new[] { "StartAnimCut", "PirateSwamp", "Game2", "Game3", "Shop" })
            if (!SceneManager.HasScene(name)) SceneManager.RegisterScene(name, () => { });
        // Three seconds is longer than the main menu's delayed greeting in StartTests, so no
        // boot-time timers are still pending when a test starts clicking.
        Run("wait 3");
    }

    /// <summary>
    /// Collects the screen name from every "LogScreen, Name )" match in the captured output, in
    /// print order. Screens()[1] is therefore the second screen that was logged.
    /// </summary>
    string[] Screens() => Regex.Matches(Output, @"LogScreen, (\w+) \)").Select(m => m.Groups[1].Value).ToArray();
    /// <summary>
    /// Looks up the object at a hierarchy path and returns its component of type T.
    /// </summary>
    static T Get<T>(string path) => Host.Find(path).GetComponent<T>();
    /// <summary>
    /// Shown is false when the lookup with the second argument true yields null. Otherwise it
    /// reports activeInHierarchy, so a missing object and a hidden one both count as not shown.
    /// </summary>
    static bool Shown(string path) => Host.Find(path, true) != null && Host.Find(path).activeInHierarchy;
    /// <summary>
    /// Restart clears the engine but keeps the prefs file, and Host.Start boots from it again. The
    /// wait matches the constructor, so the menu is ready as at the start of a test.
    /// </summary>
    void Reboot() { Restart(); Host.Start(); Run("wait 3"); }

    [Fact]
    public void FirstPlayOpensTheCutSceneThenTheMap()
    {
        // Play is pressed twice, with a return to MainMenu in between. The second press must skip
        // the cut scene and end on the map.
        Run("click Canvas/Play", "wait 1", "scene MainMenu", "wait 1", "click Canvas/Play", "wait 1");
        // The cut scene must be the second screen logged and must appear exactly once. This shows
        // that the second Play went straight to Map.
        Assert.Equal("StartAnimCut", Screens()[1]);
        Assert.Single(Screens(), "StartAnimCut");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MapShowsTheLevelsAndSailsTheBoatToTheNewOne()
    {
        // With openLvl 3 and boatOnLvl 2, a level has just been unlocked: the boat starts at level
        // 2 and should sail to level 3.
        Run("call PlayerPrefs.SetInt openLvl 3", "call PlayerPrefs.SetInt boatOnLvl 2", "scene Map", "wait 0.05");
        var boat = Host.Find("Canvas/Scroll/Content/Boat").transform;
        // After only 0.05 s the boat is still within 5 units of level 2, and level 2's firework is
        // playing.
        Assert.True(Vector3.Distance(Host.Find(Levels + "2").transform.position, boat.position) < 5);
        Assert.True(Get<ParticleSystem>(Levels + "2/Firework").isPlaying);
        // A negative x means the content has scrolled from its start position. A new user sees 0
        // here, as checked further down.
        Assert.True(Get<RectTransform>("Canvas/Scroll/Content").anchoredPosition.x < 0);
        Assert.True(Host.Find("Canvas/Scroll/Content/Lines").transform.childCount > 29);
        // Three more seconds let the boat reach level 3, and its position is saved as boatOnLvl 3.
        Run("wait 3");
        Assert.Equal(Host.Find(Levels + "3").transform.position, boat.position);
        Assert.Equal(3, PlayerPrefs.GetInt("boatOnLvl"));
        // For openLvl 3: levels 1 to 3 are clickable, levels 1–2 show an empty chest, level 3 a
        // full and shiny one, and levels 4 and above a closed chest.
        for (int i = 1; i <= 30; i++)
        {
            Assert.Equal(i <= 3, Get<Button>(Levels + i).interactable);
            Assert.Equal(i < 3 ? "ChestOpenEmpty" : i == 3 ? "ChestOpenFull" : "ChestClosed", Get<Image>(Levels + i).sprite.name);
            Assert.Equal(i == 3, Get<ParticleSystem>(Levels + i + "/Shiny").isPlaying);
        }
    }

    [Fact]
    public void NewUserMapOpensLevelOneWithTheBoatThere()
    {
        // With no saved prefs, opening the map writes both openLvl and boatOnLvl as 1. The scroll
        // stays at 0 and there is no firework.
        Run("scene Map", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("openLvl"));
        Assert.Equal(1, PlayerPrefs.GetInt("boatOnLvl"));
        Assert.Equal("ChestOpenFull", Get<Image>(Levels + "1").sprite.name);
        Assert.False(Get<Button>(Levels + "2").interactable);
        Assert.False(Get<ParticleSystem>(Levels + "1/Firework").isPlaying);
        Assert.Equal(0, Get<RectTransform>("Canvas/Scroll/Content").anchoredPosition.x);
    }

    /// <summary>
    /// Each row gives a scene, a button, the screen expected next and the TypeGame expected; 0
    /// means TypeGame is not checked. For example, level 2 on the Map leads to Game3 with TypeGame
    /// 3.
    /// </summary>
    [Theory]
    [InlineData("Map", Levels + "1", "PirateSwamp", 2)]
    [InlineData("Map", Levels + "2", "Game3", 3)]
    [InlineData("MainMenu", "Canvas/QuickPlay", "PirateSwamp", 0)]
    public void ChoosingALevelSetsTheGameAndSwitches(string scene, string button, string target, int typeGame)
    {
        // Both vars are zeroed first, so the values read afterwards can only have been set by the
        // click.
        BufferManager.SetVar(BufferManager.Vars.TypeGame, 0);
        BufferManager.SetVar(BufferManager.Vars.CurrentLevel, 0);
        Run("call PlayerPrefs.SetInt openLvl 2", "scene " + scene, "wait 1", "click " + button, "wait 1");
        Assert.Equal(target, Screens().Last());
        // A button path ending in "2" must set CurrentLevel 2. Level 1 and QuickPlay must set 1.
        Assert.Equal(button.EndsWith("2") ? 2 : 1, BufferManager.GetVar(BufferManager.Vars.CurrentLevel));
        if (typeGame > 0) Assert.Equal(typeGame, BufferManager.GetVar(BufferManager.Vars.TypeGame));
    }

    [Fact]
    public void SettingsOpenAndCloseByButtonBlockerAndEscapeOnTheMap()
    {
        // The same Settings button both opens and closes the panel together with its blocker.
        Run("click Canvas/Settings", "wait 1");
        Assert.True(Shown(Panel) && Shown("Canvas/SettingsPanel/Blocker"));
        Run("click Canvas/Settings", "wait 1");
        Assert.False(Shown(Panel));
        // locked starts as null, and Assert.False fails on null. The check at the end therefore
        // passes only if the event fired with false.
        bool? locked = null;
        CanvasBlocker.Callback seen = l => locked = l;
        CanvasBlocker.OnCanvasLocked += seen;
        Run("click Canvas/Settings", "wait 1", "click Canvas/SettingsPanel/Blocker", "wait 1");
        CanvasBlocker.OnCanvasLocked -= seen;
        Assert.False(Shown(Panel) || Shown("Canvas/SettingsPanel/Blocker"));
        Assert.False(locked);
        // On the Map scene, Escape opens the settings panel and a second Escape closes it.
        Run("scene Map", "wait 1", "key Escape", "wait 1");
        Assert.True(Shown(Panel));
        Run("key Escape", "wait 1");
        Assert.False(Shown(Panel));
    }

    [Fact]
    public void SoundsAndVibrationOffAreHonouredAndKept()
    {
        // Pressing the Sounds and Vibro toggles switches both off; a pressed toggle means off, as
        // the next test shows.
        Run("click Canvas/Settings", "click " + Panel + "/Sounds", "click " + Panel + "/Vibro", "wait 1");
        // Later checks read only the output printed after this point.
        var before = Output.Length;
        Run("call AudioController.PlaySound Salut", "call Vibration.Vibrate 10");
        // The sound played after the reboot must also stay silent, which shows the off settings
        // were saved and read back.
        Reboot();
        Run("call AudioController.PlaySound Salut", "click Canvas/Settings", "wait 1");
        Assert.DoesNotContain("play: Salut", Output.Substring(before));
        Assert.DoesNotContain("Vibrate", Output.Substring(before));
        // After the reboot both toggles are pressed (isOn) again, meaning both stay off. The Music
        // toggle is not shown at all.
        Assert.True(Get<Toggle>(Panel + "/Sounds").isOn && Get<Toggle>(Panel + "/Vibro").isOn);
        Assert.False(Shown(Panel + "/Music"));
    }

    [Fact]
    public void AudioTogglePressedMeansOff()
    {
        // Vibro is saved as off before booting, so its toggle must come up pressed while Sounds
        // stays unpressed.
        PlayerPrefs.SetInt("settings:vibro", 0);
        Reboot();
        Run("click Canvas/Settings", "wait 1");
        Assert.True(Get<Toggle>(Panel + "/Vibro").isOn);
        Assert.False(Get<Toggle>(Panel + "/Sounds").isOn);
        // Releasing the pressed Vibro toggle enables vibration and stores 1.
        Run("click " + Panel + "/Vibro");
        Assert.True(GameSettings.IsVibroEnabled());
        Assert.Equal(1, PlayerPrefs.GetInt("settings:vibro"));
    }

    [Fact]
    public void ChoosingRussianChangesTheLanguageAndIconAndIsKept()
    {
        const string list = Panel + "/LangSlider/Scroll/Content/";
        // Opening the language list slides it to y = -300, within a tolerance of 1.
        Run("click Canvas/Settings", "wait 1", "click " + Panel + "/Lang", "wait 1");
        Assert.Equal(-300, Host.Find(Panel + "/LangSlider").transform.localPosition.y, 1);
        Run("click " + list + "Russian");
        Assert.Equal(Languages.Language.Russian, Languages.GetLanguage());
        Assert.Equal("Russian", Get<Image>(Panel + "/Lang").sprite.name);
        // The chosen language and its flag icon survive a reboot, and only the Russian toggle is
        // on.
        Reboot();
        Run("click Canvas/Settings", "wait 1");
        Assert.Equal(Languages.Language.Russian, Languages.GetLanguage());
        Assert.Equal("Russian", Get<Image>(Panel + "/Lang").sprite.name);
        Assert.True(Get<Toggle>(list + "Russian").isOn && !Get<Toggle>(list + "English").isOn);
    }

    [Fact]
    public void LangToggleIgnoresChangesBeforeStart()
    {
        const string list = Panel + "/LangSlider/Scroll/Content/";
        // The Russian toggle is clicked right after Settings opens, with no wait in between. The
        // choice is ignored, so the language stays English with English selected.
        Run("click Canvas/Settings", "click " + list + "Russian", "wait 0.1");
        Assert.Equal(Languages.Language.English, Languages.GetLanguage());
        Assert.True(Get<Toggle>(list + "English").isOn && !Get<Toggle>(list + "Russian").isOn);
    }

    [Fact]
    public void EscapeSlidesTheQuitMenuCancelClosesItOkQuits()
    {
        // Escape on the main menu slides the quit panel to the origin, sets the backdrop alpha to
        // 0.8 and turns on the raycaster.
        Run("key Escape", "wait 1");
        Assert.True(Shown("QuitMenu/Back") && Get<GraphicRaycaster>("QuitMenu").enabled);
        Assert.Equal(Vector3.zero, Host.Find("QuitMenu/Back/Panel").transform.localPosition);
        Assert.Equal(0.8f, Get<Image>("QuitMenu/Back/BackPanel").color.a, 3);
        // Cancel hides the menu, turns off the raycaster and moves the panel up to y = 1000.
        Run("click QuitMenu/Back/Panel/Cancel", "wait 1");
        Assert.False(Shown("QuitMenu/Back") || Get<GraphicRaycaster>("QuitMenu").enabled);
        Assert.Equal(1000, Host.Find("QuitMenu/Back/Panel").transform.localPosition.y, 1);
        // Escape again followed by OK must set Host.Quit.
        Run("key Escape", "wait 1", "click QuitMenu/Back/Panel/OK");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void HandHintShowsOnlyTheFirstTime()
    {
        // The hand hint shows on the first boot but not after a reboot, so the fact that it has
        // been seen is kept in prefs.
        Run("wait 1");
        Assert.True(Shown("Canvas/Play/Hand"));
        Reboot();
        Run("wait 1");
        Assert.False(Shown("Canvas/Play/Hand"));
    }

    [Fact]
    public void SwitchingSceneFillsTheLoadingOverlay()
    {
        var indicator = Get<Image>("Loading/Indicator");
        Assert.False(Shown("Loading/Content/Background"));
        Run("click Canvas/Shop");
        float fill = 0;
        bool content = false;
        // Steps one frame at a time until the scene leaves MainMenu. It stops at frame 1000 so the
        // loop cannot run forever. It keeps the last fill amount and whether the loading
        // background was ever shown.
        while (SceneManager.GetActiveScene().name == "MainMenu" && Time.frameCount < 1000)
        {
            Simulation.Step();
            fill = indicator.fillAmount;
            content |= Shown("Loading/Content/Background");
        }
        // The indicator must end completely full, and the switch must end on the Shop screen.
        Assert.Equal(1, fill);
        Assert.True(content);
        Assert.Equal("Shop", Screens().Last());
    }
}
