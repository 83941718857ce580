using FenveFen;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The menu: camera, music (MainMenuController), the host character, Play with its hand hint, quick
    /// play, Shop, Settings, the quit menu and the loading overlay.</summary>
    public static void MainMenu()
    {
        Kit.MainCamera();
        Kit.Obj("MenuController").Add<MainMenuController>();
        var peppa = Kit.Skeleton("Peppa", null, -4, -1);
        peppa.gameObject.Add<PeppaMainMenu>(p => p.Animator = peppa);
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        Banner(canvas);
        var play = Kit.Btn("Play", canvas, null, 0, -300);
        play.onClick.AddListener(play.gameObject.Add<MainMenuPlayButton>().Click);
        var hand = Kit.Ui("Hand", play.gameObject, 80, -80);
        hand.Add<Image>();
        hand.SetActive(false);
        play.gameObject.Add<HandTutorial>(h => { h.HandObj = hand; h.PrefsKey = "handMainMenu"; });
        var quick = Kit.Btn("QuickPlay", canvas, null, 400, -300);
        quick.onClick.AddListener(quick.gameObject.Add<LevelButton2>().SetLevel);
        Kit.Btn("Shop", canvas, null, -850, 450).gameObject.Add<GoToSceneButton>(b => b.target = FenveFen.Scenes.Shop);
        Settings(canvas, false);
        QuitMenuCanvas();
        LoadingOverlay();
    }

    /// <summary>The quit menu: a back panel and a panel with OK and Cancel that Escape slides in.</summary>
    static void QuitMenuCanvas()
    {
        var root = Kit.Ui("QuitMenu");
        root.Add<Canvas>();
        var back = Kit.Ui("Back", root);
        var backPanel = Kit.Ui("BackPanel", back).Add<Image>();
        var panel = Kit.Ui("Panel", back);
        var menu = root.Add<QuitMenu>(q =>
        {
            q.PanelRaycaster = root.Add<GraphicRaycaster>();
            q.BackObject = back;
            q.QuitMenuPanel = (RectTransform)panel.transform;
            q.BackPanel = backPanel;
        });
        Kit.Btn("OK", panel, menu.OkPressed, -150, -100).gameObject.Add<ButtonClickSound>();
        Kit.Btn("Cancel", panel, menu.CancelPressed, 150, -100).gameObject.Add<ButtonClickSound>();
    }

    /// <summary>The loading overlay: its content shows and its indicator fills as a scene loads.</summary>
    static void LoadingOverlay()
    {
        var root = Kit.Ui("Loading");
        root.Add<Canvas>();
        Kit.Ui("Background", Kit.Ui("Content", root).Add<FadeContentEnabler>().gameObject).Add<Image>();
        Kit.Ui("Indicator", root).Add<LoadingIndicator>();
    }
}
