/*
 * A buried piece that spans several cells. Each dug cell reports through Dig, and once the number
 * of distinct dug cells matches the occupied cells in Map, DigUp extracts the piece from those
 * cells. It then announces the find and flies the piece to the digger's slot. When the flight
 * ends, a type-specific GameController3 call runs and the object is destroyed. Swamp resets the
 * progress, and Map and rotation follow the same 7-wide centred scheme as StoneController3.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreasureController3 : MonoBehaviour
{
    public enum MyType
    {
        Treasure,
        Coin,
        ShovelBonus
    }

    public GameObject BigHole;

    public ParticleSystem Shiny;

    public TreasureController3.MyType _Type;

    public ArrayLayout Map;

    /// <summary>
    /// This always equals holes.Count, because both change together in Dig and Swamp.
    /// </summary>
    private int countDigHole;

    private List<HoleController3> holes = new List<HoleController3>();

    /// <summary>
    /// DigUp sets this before MoveToSlot is called, and the move's completion invokes it.
    /// </summary>
    private TweenCallback callback;

    private float durationFly = 2f;

    /// <summary>
    /// A cell that reports twice is ignored. The method returns true only for the report that
    /// completes the piece, so an L-shaped three-cell piece is dug up by its third distinct cell.
    /// </summary>
    public bool Dig(HoleController3 hole, bool isDjiDig)
    {
        if (this.holes.Contains(hole))
        {
            return false;
        }
        this.countDigHole++;
        this.holes.Add(hole);
        if (this.countDigHole == this.GetSelectedIndex().Count)
        {
            this.DigUp(isDjiDig);
            return true;
        }
        return false;
    }

    /// <summary>
    /// isDjiDig selects the player or the pirate for the voice line, target slot and credit.
    /// Treasure flies at once, while Coin and ShovelBonus wait for their voice line to finish
    /// first.
    /// </summary>
    private void DigUp(bool isDjiDig)
    {
        if (isDjiDig)
        {
            GameController3.instance.SayTreasureHP();
        }
        else
        {
            GameController3.instance.SayTreasurePR();
        }
        foreach (HoleController3 hole in this.holes)
        {
            hole.ExtractTreasure(this.BigHole == null);
        }
        base.transform.GetChild(0).gameObject.SetActive(true);
        switch (this._Type)
        {
            case TreasureController3.MyType.Treasure:
                this.callback = delegate
                {
                    GameController3.instance.DigUpTreasure(isDjiDig);
                };
                if (isDjiDig)
                {
                    this.MoveToSlot(GameController3.instance.LibraDji.position);
                }
                else
                {
                    this.MoveToSlot(GameController3.instance.LibraPirate.position);
                }
                break;
            case TreasureController3.MyType.Coin:
                GameController3.instance.Peppa.SayHP19(delegate
                {
                    this.callback = delegate
                    {
                        GameController3.instance.DugUpCoin(isDjiDig);
                    };
                    if (isDjiDig)
                    {
                        this.MoveToSlot(GameController3.instance.LibraDji.position);
                    }
                    else
                    {
                        this.MoveToSlot(GameController3.instance.LibraPirate.position);
                    }
                    this.Shiny.Play();
                });
                break;
            case TreasureController3.MyType.ShovelBonus:
                GameController3.instance.Peppa.SayHP18(delegate
                {
                    this.callback = delegate
                    {
                        GameController3.instance.DigUpBonusShovel(isDjiDig);
                    };
                    if (isDjiDig)
                    {
                        this.MoveToSlot(GameController3.instance.DjiBar.transform.position);
                    }
                    else
                    {
                        this.MoveToSlot(GameController3.instance.PirateBar.transform.position);
                    }
                });
                break;
        }
        base.transform.GetChild(0).gameObject.SetActive(true);
        if (this.BigHole != null)
        {
            this.BigHole.SetActive(true);
            this.BigHole.transform.SetParent(base.transform.parent);
        }
    }

    /// <summary>
    /// Over 2 s the piece shrinks to 70% and moves with InQuint easing. Only the move tween is
    /// registered through AddTween and carries the completion.
    /// </summary>
    private void MoveToSlot(Vector3 toPos)
    {
        base.transform.DOScale(base.transform.localScale * 0.7f, this.durationFly).SetEase(Ease.InQuint);
        Tweener tween = base.transform.DOMove(toPos, this.durationFly, false).SetEase(Ease.InQuint).OnComplete(delegate
        {
            this.callback();
            UnityEngine.Object.Destroy(base.gameObject);
        });
        GameController3.instance.AddTween(tween);
    }

    /// <summary>
    /// The Map is kept and only the dug progress is forgotten, so every cell must be dug again.
    /// </summary>
    public void Swamp()
    {
        this.countDigHole = 0;
        this.holes.Clear();
    }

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

    /// <summary>
    /// This uses the same rotation as StoneController3: new[i][j] = old[last - j][i], with a
    /// matching -90° turn of the transform.
    /// </summary>
    public void RotateClockwise()
    {
        ArrayLayout rotated = new ArrayLayout();
        for (int i = 0; i < rotated.rows.Length; i++)
        {
            rotated.rows[i].row = new bool[7];
        }
        for (int i = 0; i < this.Map.rows.Length; i++)
        {
            for (int j = 0; j < this.Map.rows[i].row.Length; j++)
            {
                rotated.rows[i].row[j] = this.Map.rows[this.Map.rows.Length - j - 1].row[i];
            }
        }
        this.Map = rotated;
        base.transform.eulerAngles = new Vector3(0f, 0f, base.transform.eulerAngles.z - 90f);
    }

    private void Start()
    {
    }
}
