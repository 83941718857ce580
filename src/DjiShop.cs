/*
 * Shows the character in the shop, reapplying the worn skin every frame so a purchase shows at
 * once. It also keeps queuing random idle animations.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class DjiShop : MonoBehaviour {

    public SkeletonAnimation Animator;
	void Start () {
        var skin = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Dji.ToString());
        if (!string.IsNullOrEmpty(skin))
        {
            // Same naming rule as the in-game character: the first character of the saved skin
            // becomes "C".
            skin = "C" + skin.Remove(0, 1);
            Animator.skeleton.SetSkin(skin);
        }
    }
    private void Update()
    {
        var skin = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Dji.ToString());
        if (!string.IsNullOrEmpty(skin))
        {
            skin = "C" + skin.Remove(0, 1);
            Animator.skeleton.SetSkin(skin);
        }
        // Queues Idle1 to Idle5 with a -0.2 delay when nothing is playing or nothing is queued
        // after the current entry.
        if (Animator.state.GetCurrent(0) == null || Animator.state.GetCurrent(0).Next == null)
        {
            Animator.state.AddAnimation(0, "Idle" + UnityEngine.Random.Range(1, 6), false, -0.2f);
        }
    }
}
