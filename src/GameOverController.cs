/*
 * Fills in the game-over screen from values left in BufferManager. It shows the score and the
 * saved best move count for the current level, and points the restart button at Game2 or Game3 by
 * game type. It hides the losing character and plays a matching voice line with an analytics
 * event, based on the win status. Each time it opens, it adds 3 coins to the saved total.
 */
using UnityEngine;
using FenveFen;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour {

    public Text ScoreText, BestScoreText;
    public GameObject Dji, Pirate;
    public GoToSceneButton RestartButton;

	// Use this for initialization
	void Start ()
    {
        ScoreText.text = BufferManager.GetVar(BufferManager.Vars.Scores).ToString();

        // Type 2 restarts into Game2; any other type goes to Game3.
        if ((int)BufferManager.GetVar(BufferManager.Vars.TypeGame) == 2)
            RestartButton.target = Scenes.Game2;
        else
            RestartButton.target = Scenes.Game3;

        // A status of -1 is a loss, 1 a win and 0 a draw. Any other value shows both characters
        // and plays no line.
        var win = (int)BufferManager.GetVar(BufferManager.Vars.WinStatus);

        if(win == -1)
        {
            // Not win
            Dji.SetActive(false);

            SayLoose();
        }

        if(win == 1)
        {
            // Win
            Pirate.SetActive(false);

            SayWin();
        }

        if(win == 0)
        {
            SayDeadHeat();
        }

        BestScoreText.text = PlayerPrefs.GetFloat("bestMove" + ((int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel))).ToString();

        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 3);
	}

    void SayWin()
    {
        // Picks clip 38 or 39, since the integer upper bound is exclusive.
        var sayID = Random.Range(38, 40);
        AudioController.PlaySound("hp - " + sayID);

        // Send to Statistic Google Analytics
        GoogleAnalytics.Instance.LogEvent("LevelOver", "Win", string.Empty);
        GoogleAnalytics.Instance.LogEvent("ComplentLevel", BufferManager.GetVar(BufferManager.Vars.CurrentLevel).ToString(), string.Empty);
    }

    void SayLoose()
    {
        // Picks clip 41, 42 or 43.
        var sayID = Random.Range(41, 44);
        AudioController.PlaySound("hp - " + sayID);
        // Send to Statistic Google Analytics
        GoogleAnalytics.Instance.LogEvent("LevelOver", "Loose", string.Empty);
    }

    void SayDeadHeat()
    {
        AudioController.PlaySound("hp - 40");
        // Send to Statistic Google Analytics
        GoogleAnalytics.Instance.LogEvent("LevelOver", "DeadHeat", string.Empty);
    }
}
