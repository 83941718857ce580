/*
 * The computer opponent. Dig plays a voice line, throws a die and stands the pirate up, then 3.9 s
 * later StartDig spends its shovel count marking random markable cells and fires the cannon. The
 * pirate's trigger collider digs any marked cell it touches, with credit to the pirate. Each
 * frame, Update picks a random idle animation when none is playing, scales animation speed with
 * horizontal movement and shows the remaining shovels on its bar.
 */
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pirate3 : MonoBehaviour
{
    public SkeletonAnimation Animator;

    public LevelBuilder3 lvl;

    public Collider2D Col;

    public Bar PirateBar;

    public float Speed = 7f;

    private Vector2 prevPos;

    /// <summary>
    /// This is the pirate's own shovel count, kept apart from the player's. AddShovel raises it and
    /// each placed mark lowers it.
    /// </summary>
    private int CanDigHole;

    public void AddShovel()
    {
        this.CanDigHole++;
    }

    public void Dig()
    {
        GameController3.instance.Peppa.SayPirate5_7(delegate
        {
        });
        base.Invoke("StartDig", 3.9f);
        GameObject cube = UnityEngine.Object.Instantiate<GameObject>(GameController3.instance.Dice);
        Dice3 cubeCast = cube.GetComponent<Dice3>();
        cubeCast.Cast(false);
        this.StandUp();
    }

    /// <summary>
    /// Chosen cells are removed from the list, so none is picked twice. If markable cells run out,
    /// the leftover shovels are kept for a later turn.
    /// </summary>
    private void StartDig()
    {
        List<HoleController3> canMarkHole = this.lvl.GetCanMarkHole();
        for (int i = this.CanDigHole; i > 0; i--)
        {
            if (canMarkHole.Count == 0)
            {
                break;
            }
            int index = UnityEngine.Random.Range(0, canMarkHole.Count);
            canMarkHole[index].PiratMark();
            canMarkHole.Remove(canMarkHole[index]);
            this.CanDigHole--;
        }
        GameController3.instance.CannonPirate.Shot();
        GameController3.instance.Peppa.SayPirate1_5();
    }

    /// <summary>
    /// Passing false routes any dug-up treasure to the pirate's slot and credit.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        HoleController3 holeController = other.gameObject.GetComponent<HoleController3>();
        if (holeController)
        {
            holeController.Dig(false);
        }
    }

    public void FinishDig()
    {
        GameController3.instance.PirateFinishDig();
        this.Animator.state.SetAnimation(0, "SitDown", false);
        this.Animator.state.AddAnimation(0, "SitDownCycle", true, 0f);
    }

    /// <summary>
    /// This only acts while the sit-down loop is playing, so calling it otherwise changes nothing.
    /// </summary>
    public void StandUp()
    {
        if (this.Animator.state.GetCurrent(0) != null && this.Animator.state.GetCurrent(0).animation.name == "SitDownCycle")
        {
            this.Animator.state.SetAnimation(0, "StandUp", false);
            this.Animator.state.AddAnimation(0, "Idle1", false, 0f);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (this.Animator.state.GetCurrent(0) == null)
        {
            this.Animator.state.SetAnimation(0, "Idle" + UnityEngine.Random.Range(1, 6), false);
        }
        // Speed is horizontal movement per frame divided by 0.09. Moving 0.045 gives 0.5, and no
        // movement gives 0, which the next line turns into 1.
        this.Animator.timeScale = 1f * Mathf.Abs(this.transform.position.x - this.prevPos.x) / 0.09f;
        this.Animator.timeScale = ((this.Animator.timeScale != 0f) ? this.Animator.timeScale : 1f);
        this.prevPos = this.transform.position;
        this.PirateBar.Set(this.CanDigHole);
    }
}
