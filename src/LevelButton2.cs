/*
 * Starts level 1 of game type 2, which Libra uses to pick GameController2, and loads the
 * PirateSwamp scene.
 */
using FenveFen;
using UnityEngine;

public class LevelButton2 : MonoBehaviour
{
    public void SetLevel()
    {
        BufferManager.SetVar(BufferManager.Vars.CurrentLevel, 1);
        BufferManager.SetVar(BufferManager.Vars.TypeGame, 2);
        SceneLoader.Instance.SwitchToScene(Scenes.PirateSwamp, SceneLoader.TransitionMethod.Default, -1, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
}
