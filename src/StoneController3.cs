/*
 * A multi-cell stone lying over board cells. Its Map marks occupied positions in a grid centred on
 * the anchor cell, and LevelBuilder3 registers each covered cell in HoleUnderMe. ExtractStone
 * frees every covered cell, then either flies away or crumbles, and destroys itself 2 s later.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoneController3 : MonoBehaviour
{
    public ParticleSystem Dust;

    public SpriteRenderer SpriteStone;

    public Animator _Animator;

    public SkeletonAnimation SpineAnimator;

    public ArrayLayout Map;

    /// <summary>
    /// LevelBuilder3.TakePlaceStone fills this list.
    /// </summary>
    public List<HoleController3> HoleUnderMe = new List<HoleController3>();

    private void Start()
    {
        this.SpineAnimator.state.SetAnimation(0, "Idle", false);
    }

    /// <summary>
    /// HoleController3.Dig passes false, so digging takes the crumble path. Destruction is
    /// scheduled on both paths.
    /// </summary>
    public void ExtractStone(bool playAnimFly = true)
    {
        foreach (HoleController3 hole in this.HoleUnderMe)
        {
            hole.ExtractStone();
        }
        base.Invoke("DestroyStone", 2f);
        if (playAnimFly)
        {
            this._Animator.SetTrigger("Fly");
        }
        else
        {
            this.CrashStone();
        }
    }

    private void CrashStone()
    {
        if (this.Dust != null)
        {
            this.Dust.Play(true);
        }
        this.SpriteStone.DOFade(0f, 0.8f);
    }

    private void DestroyStone()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Position [i][j] becomes offset (i-3, j-3) from the anchor cell, so the centre [3][3] maps to
    /// (0,0).
    /// </summary>
    public List<Index> GetSelectedIndex()
    {
        List<Index> indexList = new List<Index>();
        for (int i = 0; i < this.Map.rows.Length; i++)
        {
            for (int j = 0; j < this.Map.rows[i].row.Length; j++)
            {
                if (this.Map.rows[i].row[j])
                {
                    indexList.Add(new Index(i - 3, j - 3));
                }
            }
        }
        return indexList;
    }

    public void RotateClockwise()
    {
        // The new rows are length 7, so Map rows must not be longer. new[i][j] = old[last - j][i],
        // and the transform turns -90 degrees to match.
        ArrayLayout rotated = new ArrayLayout();
        for (int i = 0; i < rotated.rows.Length; i++)
        {
            rotated.rows[i].row = new bool[7];
        }
        for (int i = 0; i < this.Map.rows.Length; i++)
        {
            for (int j = 0; j < this.Map.rows[i].row.Length; j++)
            {
                // With 7 rows, old[6][0] moves to new[0][0] and old[0][0] moves to new[0][6].
                rotated.rows[i].row[j] = this.Map.rows[this.Map.rows.Length - j - 1].row[i];
            }
        }
        this.Map = rotated;
        base.transform.eulerAngles = new Vector3(0f, 0f, base.transform.eulerAngles.z - 90f);
    }
}
