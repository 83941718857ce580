// The scenes, built in code as their scene files would be, and registered with the SceneManager stand-in.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.RegisterScene("Boot", Boot);
        SceneManager.RegisterScene("MainMenu", MainMenu);
        SceneManager.RegisterScene("StartAnimCut", StartAnimCut);
        SceneManager.RegisterScene("PirateSwamp", PirateSwamp);
        SceneManager.RegisterScene("GameOver", GameOver);
        SceneManager.RegisterScene("Shop", Shop);
        SceneManager.RegisterScene("Map", Map);
        SceneManager.RegisterScene("LevelEditor", LevelEditor);
        SceneManager.RegisterScene("Game3", Game3);
        SceneManager.RegisterScene("Game2", Game2);
        SceneManager.RegisterScene("Game", Game);
    }
}
