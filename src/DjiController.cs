/*
 * Drives the digging character. Dig runs it along the level's path and back to its start while its
 * trigger collider digs every HoleController it touches. On arrival it sits down and notifies
 * GameController. Update keeps an idle animation playing. It also faces the sprite along the
 * horizontal movement and scales animation speed to that movement. Start applies the worn clothing
 * skin saved in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using System;

public class DjiController : MonoBehaviour {
    public SkeletonAnimation Animator;
    public LevelBuilder lvl;
    public Collider2D Col;
    Vector2 prevPos;
	public void Dig()
    {
        Animator.state.SetAnimation(0, "RunDig", true);
        // The current position is appended as the last waypoint, so the character ends where it
        // began.
        var path = lvl.PathDji();
        path.Add(transform.position);
        // The collider is on only during the 10-second tween, so holes are dug only while moving.
        Col.enabled = true;
        transform.DOPath(path.ToArray(), 10f, PathType.Linear, PathMode.Ignore).SetEase(Ease.OutQuad).OnComplete(()=> {
            FinishDig();
            Col.enabled = false;
        });
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var hole = other.gameObject.GetComponent<HoleController>();
        if (hole)
            hole.Dig();
    }

    public void FinishDig()
    {
        GameController.instance.DjiFinishDig();
        Animator.state.SetAnimation(0, "SitDown", false);
        Animator.state.AddAnimation(0, "SitDownCycle", true, 0f);
    }

    public void StandUp()
    {
        Animator.state.SetAnimation(0, "StandUp", false);
        Animator.state.AddAnimation(0, "Idle1", false, 0f);
    }

    void Start()
    {
        var skin = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Dji.ToString());
        if (!string.IsNullOrEmpty(skin))
        {
            // The saved skin's first character is replaced by "C", e.g. "A5" becomes "C5"; an
            // empty or missing entry keeps the default skin.
            skin = "C" + skin.Remove(0, 1);
            Animator.skeleton.SetSkin(skin);
        }
    }

    void Update () {
        // When track 0 is empty, one of Idle1 to Idle5 is picked, since the int Random.Range
        // excludes 6.
        if (Animator.state.GetCurrent(0) == null)
        {
            Animator.state.SetAnimation(0, "Idle" + UnityEngine.Random.Range(1, 6), false);
        }
        if (transform.position.x < prevPos.x)
        {
            Animator.skeleton.FlipX = true;
        }
        else
        {
            Animator.skeleton.FlipX = false;
        }
        // Speed is horizontal distance per frame over 0.09: moving 0.045 gives 0.5, 0.18 gives 2.
        // Standing still would give 0, which the next line turns into 1.
        Animator.timeScale = 1f * Mathf.Abs(transform.position.x - prevPos.x) / 0.09f;
        Animator.timeScale = Animator.timeScale == 0f ? 1f : Animator.timeScale;
        // Must come last, so the next frame compares against this frame's position.
        prevPos = transform.position;
    }

    void OnDigComplete()
    {
        FinishDig();
        Col.enabled = false;
    }
}
