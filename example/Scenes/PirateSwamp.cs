using UnityEngine;

public static partial class Scenes
{
    /// <summary>The pirate's intro before the beach game: his clip ends in Finish after "StopSay".</summary>
    public static void PirateSwamp()
    {
        Kit.MainCamera();
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        var next = Kit.Btn("Next", canvas, null, 800, -450).gameObject.Add<GoToSceneButton>(g => g.target = FenveFen.Scenes.Game2);
        var pirate = Kit.Obj("Pirate");
        pirate.Add<SpriteRenderer>(r => r.sprite = Kit.Art("Pirate"));
        pirate.Add<Animator>().AddEvent("StopSay", 1f, "Finish");
        pirate.Add<PirateSwamp>(p => p.GTSB = next);
    }
}
