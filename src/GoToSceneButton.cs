/*
 * A Button that, on click or through ExternalGoToScene, asks the shared SceneLoader to switch to
 * the scene set in target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class GoToSceneButton : FenveFen.ButtonClickHandler {
    public FenveFen.Scenes target;

    //on btn click
    protected override void OnButtonClick(){
        FenveFen.SceneLoader.Instance.SwitchToScene(target);
    }

    public void ExternalGoToScene() {
        OnButtonClick();
    }
}
