using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The menu: camera, music (MainMenuController), the host character, the Play button.</summary>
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
    }
}
