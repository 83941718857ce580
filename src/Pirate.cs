/*
 * Controls the pirate's turn in the GameController2 level. Dig stands the pirate up, throws a
 * pirate dice and waits 3.9 seconds before StartDig. Shovels gathered through AddShovel become
 * random marked holes before the pirate walks the level path with its collider on. On arrival it
 * starts GameController2.PirateFinishDig. Update handles idle animations, facing, walk speed and
 * the shovel bar.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pirate : MonoBehaviour
{

    public SkeletonAnimation Animator;
    public LevelBuilder2 lvl;
    public Collider2D Col;
    public Bar PirateBar;
    private Vector2 prevPos;
    /// <summary>
    /// Shovels collected from the pirate's dice. The bar shows this count, and StartDig spends it.
    /// </summary>
    private int CanDigHole;
    public float Speed = 7f;

    public void AddShovel()
    {
        CanDigHole++;
    }

    public void Dig()
    {
        StandUp();
        GameController2.instance.Peppa.SayPirate5_7(() =>
        {

        });
        // The delay gives the dice animation and the shovel flights time to finish before holes
        // are chosen.
        base.Invoke("StartDig", 3.9f);
        GameObject cube = Instantiate(GameController2.instance.Dice);
        Dice cubeCast = cube.GetComponent<Dice>();
        cubeCast.Cast(false);
    }

    void StartDig()
    {
        // Marks one distinct random hole per shovel, removing each chosen hole from the list. With
        // 3 shovels and 2 free holes, 2 are marked and the loop stops. The leftover shovel is
        // dropped when the count is reset to 0.
        var list = lvl.GetCanDigHole();

        for (int i = 0, count = CanDigHole; i < count; i++)
        {
            if (list.Count == 0)
                break;
            var rand = Random.Range(0, list.Count);
            list[rand].PiratMark();
            list.Remove(list[rand]);
            CanDigHole--;
        }

        CanDigHole = 0;


        AudioController.PlaySound("Kopanie");
        Animator.state.SetAnimation(0, "RunDig", true);
        // Like Dji, the pirate walks the path and back at constant Speed, so the duration equals
        // length divided by Speed.
        var path = lvl.PathDji(transform.position);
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

        GameController2.instance.Peppa.SayPirate1_5();
    }

    /// <summary>
    /// Only HoleController2 reacts to the pirate, and it receives false as the side flag.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        var holeController = other.gameObject.GetComponent<HoleController2>();
        if (holeController)
        {
            holeController.Dig(false);
        }
    }


    public void FinishDig()
    {
        StartCoroutine(GameController2.instance.PirateFinishDig());
        Animator.state.SetAnimation(0, "SitDown", false);
        Animator.state.AddAnimation(0, "SitDownCycle", true, 0);
    }

    /// <summary>
    /// Stands up only from the looping sit animation, so a pirate that has not sat yet keeps its
    /// current animation.
    /// </summary>
    public void StandUp()
    {
        if (Animator.state.GetCurrent(0) != null)
            if (Animator.state.GetCurrent(0).animation.name == "SitDownCycle")
            {
                Animator.state.SetAnimation(0, "StandUp", false);
                Animator.state.AddAnimation(0, "Idle1", false, 0);
            }
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Animator.state.GetCurrent(0) == null)
            Animator.state.SetAnimation(0, "Idle" + Random.Range(1, 6), false);

        // The sprite flips to face the direction of x travel. Standing still counts as moving
        // left.
        if (transform.position.x <= prevPos.x)
        {
            Animator.skeleton.FlipX = true;
        }
        else
        {
            Animator.skeleton.FlipX = false;
        }
        Animator.timeScale = 1 * Mathf.Abs(transform.position.x - prevPos.x) / 0.09f;
        Animator.timeScale = Animator.timeScale == 0 ? 1 : Animator.timeScale;
        prevPos = transform.position;
        PirateBar.Set(CanDigHole);
    }

}
