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

    /// <summary>A 7x7 shape with the given cells of the centre row (column indexes).</summary>
    static ArrayLayout Shape(params int[] columns)
    {
        var map = new ArrayLayout();
        for (int i = 0; i < 7; i++) map.rows[i].row = new bool[7];
        foreach (var c in columns) map.rows[3].row[c] = true;
        return map;
    }

    static ParticleSystem Particles(string name, GameObject parent, bool loop = false)
    {
        return Kit.Obj(name, parent).Add<ParticleSystem>(p => { p.duration = 1; p.startLifetime = 1; p.loop = loop; });
    }
}
