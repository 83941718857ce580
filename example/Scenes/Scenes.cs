// The scenes, built in code as their scene files would be, and registered with the SceneManager stand-in.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.RegisterScene("Boot", Boot);
        SceneManager.RegisterScene("MainMenu", MainMenu);
        SceneManager.RegisterScene("Game", Game);
    }
}
