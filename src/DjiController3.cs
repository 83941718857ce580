/*
 * Drives Dji's Spine character. Dig walks the path from LevelBuilder3 and back to the start point,
 * with the collider switched on so holes it crosses get dug. When the walk ends, the turn is
 * handed back to GameController3, which later calls StandUp. Update keeps an idle animation
 * playing and ties animation speed to horizontal movement.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class DjiController3 : MonoBehaviour
{

    public SkeletonAnimation Animator;
    public LevelBuilder3 lvl;
    public Collider2D Col;
    private Vector2 prevPos;
    public float Speed = 7f;

    /// <summary>
    /// Duration is total path length divided by Speed, so movement speed is constant. For example,
    /// legs of 3 and 4 units at Speed 7 take 1 second. The returned path needs at least one point,
    /// because path[0] is read.
    /// </summary>
    public void Dig()
    {
        Animator.state.SetAnimation(0, "RunDig", true);
        var path = lvl.PathDji(transform.position);
        // Appending the start position makes Dji walk back to where it began.
        path.Add(transform.position);
        Col.enabled = true;

        float dist = Vector3.Distance(transform.position, path[0]);
        for (int i = 1; i < path.Count; i++)
        {
            dist = dist + Vector3.Distance(path[i - 1], path[i]);
        }
        float timeDist = dist / Speed;

        transform.DOPath(path.ToArray(), timeDist, PathType.Linear, PathMode.Full3D).SetEase(Ease.Linear).OnComplete(() =>
        {
            FinishDig();
            Col.enabled = false;
        });

    }

    /// <summary>
    /// Any of the three hole controller types on the touched object is dug. Dji passes true for the
    /// ones that take a side flag.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        var holeController = other.gameObject.GetComponent<HoleController>();
        if (holeController)
        {
            holeController.Dig();
        }
        var holeController2 = other.gameObject.GetComponent<HoleController2>();
        if (holeController2)
        {
            holeController2.Dig(true);
        }
        var holeController3 = other.gameObject.GetComponent<HoleController3>();
        if (holeController3)
        {
            holeController3.Dig(true);
        }
    }


    /// <summary>
    /// Notifies GameController3 before the sit animation starts. The sit-down cycle loops until
    /// StandUp replaces it.
    /// </summary>
    public void FinishDig()
    {
        GameController3.instance.DjiFinishDig();
        Animator.state.SetAnimation(0, "SitDown", false);
        Animator.state.AddAnimation(0, "SitDownCycle", true, 0);
    }

    public void StandUp()
    {
        Animator.state.SetAnimation(0, "StandUp", false);
        Animator.state.AddAnimation(0, "Idle1", false, 0);
    }

    // Use this for initialization
    void Start()
    {
        // A stored skin name has its first character replaced by "C" before it is applied. An
        // empty or missing value keeps the default skin.
        var clothesOn = PlayerPrefs.GetString("clothes:wear:" + ShopClothes.ClothesFor.Dji.ToString());
        if (!string.IsNullOrEmpty(clothesOn))
        {
            clothesOn = "C" + clothesOn.Remove(0, 1);
            Animator.skeleton.SetSkin(clothesOn);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // When track 0 runs out, a random idle from Idle1 to Idle5 is queued; Random.Range
        // excludes 6.
        if (Animator.state.GetCurrent(0) == null)
            Animator.state.SetAnimation(0, "Idle" + Random.Range(1, 6), false);

        // Speed scales with x movement per frame: 0.09 units gives 1, and 0.18 gives 2. No
        // movement would give 0, so it falls back to 1.
        Animator.timeScale = 1 * Mathf.Abs(transform.position.x - prevPos.x) / 0.09f;
        Animator.timeScale = Animator.timeScale == 0 ? 1 : Animator.timeScale;
        prevPos = transform.position;
    }

}
