using UnityEngine;

public static partial class Scenes
{
    /// <summary>The intro: the full animation and the narration, then Map.</summary>
    public static void StartAnimCut()
    {
        Kit.MainCamera();
        var anim = Kit.Skeleton("CutScene", null);
        anim.gameObject.Add<CutScene>(c =>
        {
            c._Animator = anim;
            c.target = FenveFen.Scenes.Map;
            c.NameSound = "hp - 2";
            c.StartSayDelay = 1f;
        });
    }
}
