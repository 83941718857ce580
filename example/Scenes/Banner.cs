using FenveFen;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The panel that frames the ad banner in the canvas, and the collider that keeps taps off it.</summary>
    static void Banner(GameObject canvas)
    {
        Kit.Ui("BannerPanel", canvas).Add<BannerPanelController>();
        Kit.Obj("BannerCollider").Add<BannerPannelCollider>();
    }
}
