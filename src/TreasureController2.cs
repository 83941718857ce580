/*
 * A buried item (a treasure, a coin or a bonus shovel) covering the cells of a 7 by 7 mask. Each
 * distinct hole dug over it is counted. Once the count reaches the mask's cell count, the item is
 * dug up: hints play, its holes are updated and it flies to the digging side's scale or bar. When
 * the flight ends, the type-specific GameController2 reward runs and the object is destroyed.
 * Swamp resets the partial digging progress.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class TreasureController2 : MonoBehaviour
{

    public GameObject BigHole;
    public ParticleSystem Shiny;
    public enum MyType { Treasure, Coin, ShovelBonus }
    public MyType _Type;
    /// <summary>
    /// Holes already dug over this item. They keep repeat triggers from counting twice.
    /// </summary>
    List<HoleController2> holes = new List<HoleController2>();
    public ArrayLayout Map;
    float durationFly = 2f;
    int countDigHole;
    /// <summary>
    /// The reward to run when the flight ends. It must be set before MoveToSlot, because the
    /// completion calls it without a null check.
    /// </summary>
    TweenCallback callback;

    /// <summary>
    /// Returns true only on the dig that completes the item. For a 3-cell mask, the third distinct
    /// hole returns true and a repeated hole returns false.
    /// </summary>
    public bool Dig(HoleController2 hole, bool isDjiDig)
    {
        if (holes.Contains(hole))
            return false;
        countDigHole++;

        holes.Add(hole);
        if (countDigHole == GetSelectedIndex().Count)
        {
            DigUp(isDjiDig);
            return true;
        }
        return false;
    }

    void DigUp(bool isDjiDig)
    {
        if (isDjiDig)
        {
            GameController2.instance.SayTreasureHP();
        }
        else
        {
            GameController2.instance.SayTreasurePR();
        }
        foreach (var hole in holes)
        {
            // Holes show their own treasure graphic only when no BigHole object covers the item.
            hole.ExtractTreasure(BigHole == null);
        }

        transform.GetChild(0).gameObject.SetActive(true);

        switch (_Type)
        {
            case MyType.Treasure:
                callback = () =>
                {
                    GameController2.instance.DigUpTreasure(isDjiDig);
                };
                if (isDjiDig)
                    MoveToSlot(GameController2.instance.LibraDji.position);
                else
                    MoveToSlot(GameController2.instance.LibraPirate.position);
                break;

            // For coins and bonus shovels, the callback and the flight are set up inside the
            // speech callback, so they start only after the line finishes.
            case MyType.Coin:
                GameController2.instance.Peppa.SayHP19(() =>
                {
                    callback = () =>
                    {
                        GameController2.instance.DugUpCoin(isDjiDig);
                    };
                    if (isDjiDig)
                        MoveToSlot(GameController2.instance.LibraDji.position);
                    else
                        MoveToSlot(GameController2.instance.LibraPirate.position);
                    Shiny.Play();
                });
                break;

            case MyType.ShovelBonus:
                GameController2.instance.Peppa.SayHP18(() =>
                {
                    callback = () =>
                    {
                        GameController2.instance.DigUpBonusShovel(isDjiDig);
                    };
                    if (isDjiDig)
                        MoveToSlot(GameController2.instance.DjiBar.transform.position);
                    else
                        MoveToSlot(GameController2.instance.PirateBar.transform.position);
                });
                break;
        }

        transform.GetChild(0).gameObject.SetActive(true);
        if (BigHole != null)
        {
            BigHole.SetActive(true);
            BigHole.transform.SetParent(transform.parent);
        }

    }

    /// <summary>
    /// Shrinks the item to 70 percent while moving it, both over 2 seconds, and registers the move
    /// so GameController2 waits for it before ending the turn.
    /// </summary>
    void MoveToSlot(Vector3 toPos)
    {
        transform.DOScale(transform.localScale * 0.7f, durationFly).SetEase(Ease.InCubic);
        var tween = transform.DOMove(toPos, durationFly).SetEase(Ease.InCubic).OnComplete(() =>
          {
              callback();
              Destroy(gameObject);
          });
        GameController2.instance.AddTween(tween);
    }

    /// <summary>
    /// Forgets partial progress, so the item needs every cell dug again.
    /// </summary>
    public void Swamp()
    {
        countDigHole = 0;
        holes.Clear();
    }



    /// <summary>
    /// Offsets are measured from the mask centre: row 3, column 3 gives (0,0).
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
    /// The mask is rotated with the same mapping as StoneController2, rotated[i][j] =
    /// Map[n-1-j][i], and the object is turned 90 degrees clockwise to match.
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
        transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 90);
    }


    // Use this for initialization
    void Start()
    {

    }


}
