/*
 * Toggles the SettingsPanel on this same object when the key listener reports Escape, while this
 * component is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowPauseByKey : MonoBehaviour {
    SettingsPanel Panel;

    private void OnEnable()
    {
        KeyListener.OnKeyPressed += ProcessKey;
    }

    void Awake()
    {
        // Needs a SettingsPanel on this object, or ProcessKey throws on Escape.
        Panel = GetComponent<SettingsPanel>();
    }

    void OnDisable()
    {
        KeyListener.OnKeyPressed -= ProcessKey;
    }

    public void ProcessKey(KeyCode key)
    {
        if (key == KeyCode.Escape)
        {
            Panel.OpenSettingsPannel();
        }
    }
}
