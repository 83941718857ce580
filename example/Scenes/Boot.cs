using FenveFen;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Settings, audio, languages and tweens (Initialiser), the key listener and the services kept
    /// across scenes, then MainMenu (TestSwitchScene).</summary>
    public static void Boot()
    {
        PushPlugin.Install();
        var services = Kit.Obj("Services");
        Object.DontDestroyOnLoad(services);
        services.Add<Initialiser>(i => i.dont_sleep = true);
        services.Add<KeyListener>();
        services.Add<ManagerGoogle>();
        services.Add<GoogleAnalytics>();
        services.Add<ObtavelPushService>();
        Kit.Obj("Switch").Add<TestSwitchScene>(s => s.target = FenveFen.Scenes.MainMenu);
    }
}
