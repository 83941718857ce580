/*
 * Starts the menu's background music track by name when the scene starts and logs the start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{

    private string BackMusic = "GameBackground";

    void Start()
    {
        AudioController.PlayMusic(BackMusic);
        Debug.Log("MenuController Start");
    }

    void Update()
    {

    }


    

}
