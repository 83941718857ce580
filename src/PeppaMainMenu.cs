/*
 * Main menu character: it applies the saved clothing skin, speaks the "hp - 1" hint 2 seconds
 * after start, and plays idle animations otherwise.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;

public class PeppaMainMenu : MonoBehaviour {
    public SkeletonAnimation Animator;

    void Start()
    {
        var skin = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Peppa.ToString());
        if (!string.IsNullOrEmpty(skin))
        {
            // The saved name is used as is, without the first-character rewrite used for the
            // digging character.
            Animator.skeleton.SetSkin(skin);
        }
        Invoke("Say", 2f);
    }

    void Say()
    {
        AudioController.PlayHints("hp - 1", (lenghAudio) =>
        {
            Animator.state.SetAnimation(0, "Say", false);
            Animator.state.AddAnimation(0, "SayCycle", true, 0f);
            // The talk loop runs for the clip's length, then StopSay returns to Idle1.
            Invoke("StopSay", lenghAudio);
        });
    }

    void StopSay()
    {
        Animator.state.SetAnimation(0, "Idle1", false);
    }

    void Update () {
        if (Animator.state.GetCurrent(0) == null)
        {
            // Idle1 to Idle6 (Range excludes 7), queued with a 0.3 delay when track 0 is empty.
            Animator.state.AddAnimation(0, "Idle" + UnityEngine.Random.Range(1, 7), false, 0.3f);
        }
    }
}
