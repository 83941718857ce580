/*
 * A stone laid over a 7 by 7 grid mask. ExtractStone tells every hole listed under it to remove
 * the stone, plays either a fly trigger or a Spine hit animation, and destroys the object 2
 * seconds later. GetSelectedIndex turns the mask into cell offsets around the centre, and
 * RotateClockwise turns both the mask and the sprite by 90 degrees.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class StoneController2 : MonoBehaviour
{

    public ParticleSystem Dust;
    public SpriteRenderer SpriteStone;
    public Animator _Animator;
    public SkeletonAnimation SpineAnimator;
    public ArrayLayout Map;
    public List<HoleController2> HoleUnderMe = new List<HoleController2>();

    void Start()
    {
        SpineAnimator.state.SetAnimation(0, "Idle", false);
    }


    /// <summary>
    /// The holes are updated at once, even though the object stays visible for 2 more seconds.
    /// </summary>
    public void ExtractStone(bool playAnimFly = true)
    {
        foreach (var hole in HoleUnderMe)
        {
            hole.ExtractStone();
        }
        Invoke("DestroyStone", 2f);
        if (playAnimFly)
            _Animator.SetTrigger("Fly");
        else
            SpineAnimator.state.SetAnimation(0, "Hit", false);
    }

    /// <summary>
    /// Plays dust if assigned and fades the sprite out over 0.8 seconds.
    /// </summary>
    void CrashStone()
    {
        if (Dust != null)
            Dust.Play(true);
        SpriteStone.DOFade(0f, 0.8f);
    }

    void DestroyStone()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Offsets are relative to the mask centre: cell (3,3) gives (0,0), and cell (0,6) gives
    /// (-3,3).
    /// </summary>
    public List<Index> GetSelectedIndex()
    {
        var indexList = new List<Index>();

        for (int row = 0; row < Map.rows.Length; row++)
        {
            for (int col = 0; col < Map.rows[row].row.Length; col++)
            {
                if (Map.rows[row].row[col])
                {
                    indexList.Add(new Index(row - 3, col - 3));
                }
            }
        }
        return indexList;
    }

    /// <summary>
    /// Builds a fresh 7 by 7 mask where rotated[i][j] = Map[n-1-j][i]. With 7 rows the bottom-left
    /// cell (6,0) becomes the top-left cell (0,0). A square 7 by 7 Map is needed for the indices to
    /// line up.
    /// </summary>
    public void RotateClockwise()
    {
        var rotated = new ArrayLayout();
        for (int i = 0; i < rotated.rows.Length; i++)
            rotated.rows[i].row = new bool[7];

        for (int i = 0; i < Map.rows.Length; i++)
        {
            for (int j = 0; j < Map.rows[i].row.Length; j++)
            {
                rotated.rows[i].row[j] = Map.rows[Map.rows.Length - j - 1].row[i];
            }
        }

        Map = rotated;

        // Subtracting 90 degrees on z turns the sprite clockwise to match the rotated mask.
        this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z - 90);
    }

}
