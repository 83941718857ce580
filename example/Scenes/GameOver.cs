/*
 * Builds the game-over scene: a camera, the Dji and Pirate skeletons at x -4 and 4, and a canvas
 * with empty score and best-score labels plus Restart and Map buttons, all handed to a
 * GameOverController.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The result: score, best score, the winner shown, Restart and Map.</summary>
    public static void GameOver()
    {
        Kit.MainCamera();
        var dji = Kit.Skeleton("Dji", null, -4, -1).gameObject;
        var pirate = Kit.Skeleton("Pirate", null, 4, -1).gameObject;
        var canvas = Kit.Ui("Canvas");
        canvas.Add<Canvas>();
        var score = Kit.Label("Score", canvas, "", 0, 200);
        var best = Kit.Label("BestScore", canvas, "", 0, 100);
        // Restart's GoToSceneButton is given no target here, unlike Map's.
        var restart = Kit.Btn("Restart", canvas, null, -200, -300).gameObject.Add<GoToSceneButton>();
        Kit.Btn("Map", canvas, null, 200, -300).gameObject.Add<GoToSceneButton>(g => g.target = FenveFen.Scenes.Map);
        Kit.Obj("GameOverController").Add<GameOverController>(g =>
        {
            g.ScoreText = score;
            g.BestScoreText = best;
            g.Dji = dji;
            g.Pirate = pirate;
            g.RestartButton = restart;
        });
    }
}
