/*
 * Keeps one level grid cell's state: whether it holds a treasure or stone piece, that piece's type
 * and rotation, and the spawned objects. SetTreasure and SetStone spawn a prefab from lvl.GC, turn
 * it and ask lvl to claim the covered cells, destroying it if the claim fails. EUpdate keeps
 * occupied cells active and clears empty ones, and the implicit conversion snapshots the state
 * into NodeData.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Node : MonoBehaviour
{
    [HideInInspector]
    public bool HasTreasure = false;
    [HideInInspector]
    public bool HasStone = false;
    [HideInInspector]
    public Rotation rotationTreasure;
    [HideInInspector]
    public Rotation rotationStone;
    [HideInInspector]
    public TypeTreasure typeTreasure;
    [HideInInspector]
    public TypeStone typeStone;
    private bool underStone = false;
    [HideInInspector]
    public GameObject tr;
    [HideInInspector]
    public List<GameObject> st = new List<GameObject>();
    [HideInInspector]
    public LevelGenerator lvl;
    [HideInInspector]
    public Index Index;
    public bool Enble = true;
    /// <summary>
    /// True only when the raw flag is set and some object in st still exists; destroyed Unity
    /// objects compare equal to null, so a cell whose stones are all gone reads false.
    /// </summary>
    public bool UnderStone
    {
        get
        {
            if (!underStone)
            {
                return false;
            }
            foreach (GameObject stone in st)
            {
                if (stone != null)
                {
                    return true;
                }
            }
            return false;
        }
        set
        {
            underStone = value;
        }
    } 

    /// <summary>
    /// A cell with a treasure object or any live stone is forced enabled and returns early; only an
    /// empty cell reaches SetActive and the cleanup below.
    /// </summary>
    public void EUpdate()
    {

        if (tr != null)
        {
            Enble = true;
            return;
        }

        if (st != null)
        {
            foreach (GameObject stone in st)
            {
                if (stone != null)
                {
                    Enble = true;
                    return;
                }
            }
        }
        gameObject.SetActive(Enble);
        // tr is always null when this point is reached, so RemoveTreasure always runs and resets
        // HasTreasure.
        if ((!Enble || tr == null))
        {
            RemoveTreasure();
        }
        if ((!Enble || st == null))
        {
            RemoveStone();
        }
    }

    /// <summary>
    /// Type 0 means no treasure and does nothing. The piece is turned by that many RotateClockwise
    /// calls, e.g. rotation 2 calls it twice.
    /// </summary>
    public void SetTreasure(int type, int rotation)
    {
        if (type != 0)
        {
            var treasure = Instantiate(lvl.GC.PrefabTreasure[type]).GetComponent<TreasureController>();
            treasure.transform.GetChild(0).gameObject.SetActive(true);
            treasure.transform.SetParent(transform);

            for (int i = 0; i < rotation; i++)
            {
                treasure.RotateClockwise();
            }
            // Indices are read after turning, so the cells claimed match the rotated shape.
            List<Index> selectedIndex = treasure.GetSelectedIndex();
            bool placed = lvl.TakePlaceTreasure(Index, selectedIndex, treasure.gameObject);
            treasure.transform.position = transform.position;
            rotationTreasure = (Rotation)rotation;
            typeTreasure = (TypeTreasure)type;
            HasTreasure = true;
            // Type and rotation were already stored above; a failed claim only resets HasTreasure,
            // so those fields keep the rejected values. SetStone follows the same pattern.
            if (!placed)
            {
                DestroyImmediate(treasure.gameObject);
                HasTreasure = false;
            }
        }
    }
    public void SetStone(int type, int rotation)
    {
        if (type != 0)
        {
            var stone = Instantiate(lvl.GC.PrefabStone[type]).GetComponent<StoneController>();
            stone.transform.SetParent(transform);

            for (int i = 0; i < rotation; i++)
            {
                stone.RotateClockwise();
            }
            // The node's stone list st is not filled here.
            List<Index> selectedIndex = stone.GetSelectedIndex();
            bool placed = lvl.TakePlaceStone(Index, selectedIndex, stone);
            stone.transform.position = transform.position;
            rotationStone = (Rotation)rotation;
            typeStone = (TypeStone)type;
            HasStone = true;
            if (!placed)
            {
                DestroyImmediate(stone.gameObject);
                HasStone = false;
            }
        }
    }

    public void RemoveTreasure()
    {
        if (tr) DestroyImmediate(tr);
        HasTreasure = false;
    }

    public void RemoveStone()
    {

        foreach (GameObject stone in st)
        {
            if (stone) DestroyImmediate(stone);
        }
        st.Clear();
        HasStone = false;
        UnderStone = false;
    }
    /// <summary>
    /// Uses the UnderStone getter, so the snapshot reflects surviving stones rather than the raw
    /// flag.
    /// </summary>
    public static implicit operator NodeData(Node x)
    {
        return new NodeData(x.Enble, x.HasTreasure, x.HasStone, x.UnderStone, x.Index, x.rotationTreasure, x.rotationStone, x.typeTreasure, x.typeStone);
    }
}
