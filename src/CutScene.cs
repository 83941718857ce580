/*
 * Plays the "Full" animation, waits StartSayDelay, plays the hint clip, then switches to target
 * once the clip's length has passed.
 */
using UnityEngine;

public class CutScene : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation _Animator;
    public FenveFen.Scenes target;
    public float StartSayDelay;
    public string NameSound;

    void Start()
    {
        _Animator.state.SetAnimation(0, "Full", false);
        // Invoke works by method name, so renaming Say or SwitchScene breaks this chain without
        // any compile error.
        Invoke("Say", StartSayDelay);
    }

    void SwitchScene()
    {
        FenveFen.SceneLoader.Instance.SwitchToScene(target, FenveFen.SceneLoader.TransitionMethod.Default);
    }

    public void Say()
    {
        AudioController.PlayHints(NameSound, (lenghAudio) =>
        {
            // The callback's value is used as a delay in seconds before the scene switch.
            Invoke("SwitchScene", lenghAudio);
        });
    }
}
