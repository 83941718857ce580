/*
 * Drives the Dji character. Dig runs a path from the level builder at constant speed with the
 * collider on, digs any holes it touches and reports back to GameController2 when done. Update
 * turns the skeleton to face its horizontal movement and scales the animation speed to match.
 * Start applies the saved clothing skin.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;

public class DjiController2 : MonoBehaviour {
    public SkeletonAnimation Animator;
    public LevelBuilder2 lvl;
    public Collider2D Col;
    public float Speed = 7f;

    public void Dig()
    {
        Animator.state.SetAnimation(0, "RunDig", true);
        var pathPoints = lvl.PathDji(transform.position);
        // Appending the start position makes the path end where it began.
        pathPoints.Add(transform.position);        

        // The collider is on only while the path runs, so holes react only during a dig.
        Col.enabled = true;

        // Duration is the path length divided by Speed, so 14 units at speed 7 takes 2 seconds.
        // The length includes the leg from the current position to the first point.
        var dist = Vector3.Distance(transform.position, pathPoints[0]);
        for (int i = 1; i < pathPoints.Count; i++)
            dist += Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
        var time = dist / Speed;
        transform.DOPath(pathPoints.ToArray(), time).SetEase(Ease.Linear).OnComplete(()=>{FinishDig(); Col.enabled = false; });
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var holeController = other.gameObject.GetComponent<HoleController>();
        if (holeController)
            holeController.Dig();
        var holeController2 = other.gameObject.GetComponent<HoleController2>();
        if (holeController2)
            holeController2.Dig(true);
    }

    public void FinishDig()
    {
        GameController2.instance.DjiFinishDig();
        Animator.state.SetAnimation(0, "SitDown", false);
        Animator.state.AddAnimation(0, "SitDownCycle", true, 0);        
    }

    public void StandUp()
    {        
        Animator.state.SetAnimation(0, "StandUp", false);
        Animator.state.AddAnimation(0, "Idle1", false, 0);
    }    

    void Start()
    {
        var wear = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Dji);
        if(!string.IsNullOrEmpty(wear))
        {
            // The stored name's first character is replaced with "C" to form the skin name.
            wear = "C" + wear.Remove(0, 1);
            Animator.skeleton.SetSkin(wear);
        }
    }

    private Vector2 prevPos;
    void Update()
    {
        // When track 0 is empty, a random idle from Idle1 to Idle5 starts; the upper bound 6 is
        // exclusive.
        if (Animator.state.GetCurrent(0) == null)
            Animator.state.SetAnimation(0, "Idle" + Random.Range(1, 6), false);
        if (transform.position.x < prevPos.x)
        {
            Animator.skeleton.FlipX = true;
        }
        else
        {
            Animator.skeleton.FlipX = false;
        }
        // Playback speed follows horizontal movement per frame: 0.09 units plays at normal speed
        // and 0.18 at double. Zero movement falls back to 1 on the next line.
        Animator.timeScale = 1f * Mathf.Abs(transform.position.x - prevPos.x) / 0.09f;

        Animator.timeScale = Animator.timeScale == 0f ? 1f : Animator.timeScale;
        prevPos = transform.position;
    }

}
