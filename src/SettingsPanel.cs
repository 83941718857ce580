/*
 * DialoguePanel that raises the static OnSettingsShown event after every show or hide.
 * OpenSettingsPannel toggles the panel with the tween.
 */
using UnityEngine;

public class SettingsPanel : FenveFen.DialoguePanel
{
    public delegate void Callback(bool is_shown);											// Callback type / delegate method to track if settings panel is shown
    public static event Callback OnSettingsShown;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void ShowPannel(bool param, bool use_tween = true)
    {
        base.ShowPannel(param, use_tween);
        // Also fires with false from the instant hide in OnEnable, and after every blocker-click
        // close.
        if (OnSettingsShown != null)
        {
            OnSettingsShown(param);
        }
    }

    protected override void ActivatePanelObjects(bool param)
    {
        base.ActivatePanelObjects(param);
    }

    public void OpenSettingsPannel()
    {
        // Flips the current state, so one button or key both opens and closes the panel.
        ShowPannel(!pannel_shown);
    }
}
