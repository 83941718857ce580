/*
 * Shows the tutorial hand 3 seconds after start, only while PrefsKey is still 0, then saves 1.
 */
using UnityEngine;

public class HandTutorial : MonoBehaviour
{
    public GameObject HandObj;
    public string PrefsKey;
    // Use this for initialization
    void Start()
    {
        Invoke("TryShowTut",3f);
    }

    void TryShowTut()
    {
        if (PlayerPrefs.GetInt(PrefsKey) == 0)
        {
            HandObj.SetActive(true);
        }
        // Saved even when the hand was not shown, so the key stays 1.
        PlayerPrefs.SetInt(PrefsKey, 1);
    }
}
