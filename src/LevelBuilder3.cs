using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the hole grid from level data and answers board-wide queries.
/// </summary>
public class LevelBuilder3 : MonoBehaviour
{
    public GameController3 GC;

    public GameObject HolePrefab;

    /// <summary>
    /// x is the row count and y the column count; see Generate.
    /// </summary>
    public Index SizeField = new Index(6, 12);

    public Vector2 StartGeneratePos;

    public float Offset;

    public int Level;

    private List<HoleController3> board;

    public List<HoleController3> GetCanMarkHole()
    {
        List<HoleController3> list = new List<HoleController3>();
        foreach (HoleController3 current in this.board)
        {
            if (current.CanMark)
            {
                list.Add(current);
            }
        }
        return list;
    }

    /// <summary>
    /// Counts cells that may still be marked, ignoring interference.
    /// </summary>
    public int CanDigHole()
    {
        int num = 0;
        foreach (HoleController3 current in this.board)
        {
            if (current.CanMarkSometime)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Spreads a sand wave from the cell nearest pos across the 8 neighbours. Ring n is swamped 0.4
    /// * n seconds after the call. The result is the last ring's delay plus its effect length, e.g.
    /// a 5th ring gives 2 s plus the effect.
    /// </summary>
    public float StartWaveSwamp(Vector3 pos)
    {
        Index[] array = new Index[]
        {
            new Index(0, 1),
            new Index(1, 1),
            new Index(1, 0),
            new Index(1, -1),
            new Index(0, -1),
            new Index(-1, -1),
            new Index(-1, 0),
            new Index(-1, 1)
        };
        List<HoleController3> list = new List<HoleController3>();
        List<HoleController3> list2 = new List<HoleController3>();
        List<HoleController3> list3 = new List<HoleController3>();
        // This is float.MaxValue, so the first cell always wins the first comparison.
        float num = 3.40282347E+38f;
        HoleController3 holeController = null;
        foreach (HoleController3 current in this.board)
        {
            float num2 = Vector3.Distance(current.transform.position, pos);
            if (num > num2)
            {
                num = num2;
                holeController = current;
            }
        }
        list2.Add(holeController);
        int num3 = 0;
        float num4 = 0f;
        float num5 = 0.4f;
        float num6 = 0f;
        for (;;)
        {
            num4 += 1f;
            foreach (HoleController3 current2 in list2)
            {
                Index[] array2 = array;
                for (int i = 0; i < array2.Length; i++)
                {
                    Index index = array2[i];
                    // Offsets past the grid edge find nothing and are skipped.
                    HoleController3 holeController2 = this.board.Find((HoleController3 x) => x.Index == current2.Index + index);
                    if (holeController2 != null && !list.Contains(holeController2) && !list2.Contains(holeController2) && !list3.Contains(holeController2))
                    {
                        num3++;
                        list3.Add(holeController2);
                    }
                }
            }
            foreach (HoleController3 current3 in list2)
            {
                num6 = current3.Swamp(num5 * num4);
            }
            list.AddRange(list2);
            list2 = list3;
            list3 = new List<HoleController3>();
            // The loop stops once a ring adds no new cells, so the ring scheduled just above is
            // the last.
            if (num3 == 0)
            {
                break;
            }
            num3 = 0;
        }
        return num6 + num5 * num4;
    }

    public List<HoleController3> GetCanDigHoles()
    {
        List<HoleController3> list = new List<HoleController3>();
        foreach (HoleController3 current in this.board)
        {
            if (!(current == null) && current.gameObject.activeInHierarchy && !current.IsCover && current.IsMarked)
            {
                list.Add(current);
            }
        }
        return list;
    }

    /// <summary>
    /// Orders the marked, uncovered, active cells greedily: each step goes to the nearest remaining
    /// one. A tie keeps the earlier cell. The result is empty when nothing is marked.
    /// </summary>
    public List<Vector3> PathDji(Vector3 posFrom)
    {
        List<Vector3> list = new List<Vector3>();
        foreach (HoleController3 current in this.board)
        {
            if (!(current == null) && current.gameObject.activeInHierarchy && !current.IsCover && current.IsMarked)
            {
                list.Add(current.transform.position);
            }
        }
        List<Vector3> list2 = new List<Vector3>();
        Vector3 vector = posFrom;
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            Vector3 vector2 = list[0];
            float num = Vector3.Distance(vector, list[0]);
            for (int j = 0; j < list.Count; j++)
            {
                if (num > Vector3.Distance(vector, list[j]))
                {
                    vector2 = list[j];
                    num = Vector3.Distance(vector, list[j]);
                }
            }
            list2.Add(vector2);
            vector = vector2;
            list.Remove(vector2);
        }
        return list2;
    }

    private void Generate()
    {
        this.board = new List<HoleController3>();
        Vector2 anchoredPosition = this.StartGeneratePos;
        // Row-major layout: i moves down by Offset and j moves right. With start (0,0) and Offset
        // 100, Index(1,2) lands at (200,-100).
        for (int i = 0; i < this.SizeField.x; i++)
        {
            for (int j = 0; j < this.SizeField.y; j++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.HolePrefab);
                gameObject.transform.SetParent(base.transform);
                RectTransform component = gameObject.GetComponent<RectTransform>();
                HoleController3 component2 = gameObject.GetComponent<HoleController3>();
                component2.Index = new Index(i, j);
                component2.lvl = this;
                this.board.Add(component2);
                component.anchoredPosition = anchoredPosition;
                component.localScale = Vector3.one;
                anchoredPosition = new Vector2(anchoredPosition.x + this.Offset, anchoredPosition.y);
            }
            // The Vector3 converts implicitly to Vector2, dropping z.
            anchoredPosition = new Vector3(this.StartGeneratePos.x, anchoredPosition.y - this.Offset);
        }
    }

    public void Load()
    {
        this.Level = (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel);
        LvlData lvlData = JsonLvl.ReadLevel(this.Level, false);
        this.StartGeneratePos = new Vector2((float)lvlData.startPosX, (float)lvlData.startPosY);
        this.Offset = (float)lvlData.offset;
        this.SizeField = lvlData.sixeField;
        // ImagesLvl needs an entry for every ImageLvl value, including Other, which is assigned
        // and then hidden.
        this.GC.VisibleImageLvl.sprite = this.GC.ImagesLvl[(int)lvlData.ImageLvl];
        if (lvlData.ImageLvl == ImageForLvl.Other)
        {
            this.GC.VisibleImageLvl.enabled = false;
        }
        if (this.Level == 1)
        {
            GC.Peppa.SayHP4();
        }
        this.Generate();
        NodeData[] node = lvlData.node;
        foreach (NodeData nodeData in node)
        {
            // Every node Index must lie inside SizeField. Otherwise Find returns null and the next
            // access throws.
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == nodeData.Index);
            if (!nodeData.Enable)
            {
                holeController.gameObject.SetActive(false);
            }
        }
        foreach (NodeData nodeData2 in lvlData.node)
        {
            HoleController3 holeController2 = this.board.Find((HoleController3 x) => x.Index == nodeData2.Index);
            if (nodeData2.Enable)
            {
                if (nodeData2.HasTreasure)
                {
                    holeController2.SetTreasure((int)nodeData2.typeTreasure, (int)nodeData2.rotationTreasure);
                    // Coins add 1 to CountTreasure, bonus shovels add nothing, and other treasures
                    // add 2.
                    if (nodeData2.typeTreasure == TypeTreasure.Coin)
                    {
                        this.GC.CountTreasure++;
                    }
                    else if (nodeData2.typeTreasure != TypeTreasure.BonusShovel)
                    {
                        this.GC.CountTreasure += 2;
                    }
                }
                if (nodeData2.HasStone)
                {
                    holeController2.SetStone((int)nodeData2.typeStone, (int)nodeData2.rotationStone);
                }
            }
        }
        if (lvlData.interfere != null)
        {
            InterfereType[] interfere = lvlData.interfere;
            foreach (InterfereType index in interfere)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.GC.PrefabsInterfere[(int)index]);
                gameObject.transform.SetParent(base.transform);
            }
        }
        if (lvlData.hasBoard)
        {
            UnityEngine.Object.Instantiate<GameObject>(this.GC.BigBoard);
        }
    }

    public void TakePlaceTreasure(Index offset, List<Index> mas, TreasureController3 tr)
    {
        foreach (Index index in mas)
        {
            // Every covered cell must exist on the board, or the assignment below throws on null.
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == index + offset);
            holeController.Treasure = tr;
        }
    }

    public void TakePlaceStone(Index offset, List<Index> mas, StoneController3 st)
    {
        foreach (Index index in mas)
        {
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == index + offset);
            holeController.Stone = st;
            // The stone also records each covered cell so that ExtractStone can clear all of them.
            holeController.UnderStone = true;
            st.HoleUnderMe.Add(holeController);
        }
    }
}
