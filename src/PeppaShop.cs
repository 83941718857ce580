/*
 * Shop character: it reapplies the saved clothing skin every frame so a purchase shows at once.
 * Say(clipName) plays a hint with talking animation, and idle animations fill the rest of the
 * time.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class PeppaShop : MonoBehaviour {
    public SkeletonAnimation Animator;

    void Start()
    {
        var skin = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Peppa.ToString());
        if (!string.IsNullOrEmpty(skin))
        {
            Animator.skeleton.SetSkin(skin);
        }
    }

    /// <summary>
    /// Public so other shop code can make the character speak any hint clip by name.
    /// </summary>
    public void Say(string clipName)
    {
        AudioController.PlayHints(clipName, (lenghAudio) =>
        {
            Animator.state.SetAnimation(0, "Say", false);
            Animator.state.AddAnimation(0, "SayCycle", true, 0f);
            // StopSay goes by name through Invoke, after the length passed to the callback.
            Invoke("StopSay", lenghAudio);
        });
    }

    void StopSay()
    {
        Animator.state.SetAnimation(0, "Idle1", false);
    }
    private void Update()
    {
        var skin = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Peppa.ToString());
        if (!string.IsNullOrEmpty(skin))
        {
            Animator.skeleton.SetSkin(skin);
        }
        // Queues Idle1 to Idle6 with a -0.2 delay when nothing is playing or nothing is queued
        // next.
        if (Animator.state.GetCurrent(0) == null || Animator.state.GetCurrent(0).Next == null)
        {
            Animator.state.AddAnimation(0, "Idle" + UnityEngine.Random.Range(1, 7), false, -0.2f);
        }
    }
}
