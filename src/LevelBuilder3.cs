/*
 * Builds the board of HoleController3 cells from level data and answers questions about the whole
 * board. Load reads the current level and sets the layout, then Generate creates the grid. A first
 * pass disables cells, and a second pass places treasures and stones and adds up the treasure
 * value. Interferences and the optional board are spawned last. The queries return markable cells,
 * count cells that could be marked later, order marked cells into a walking path, and spread a
 * swamp wave ring by ring. Cells are looked up by Index with a linear List.Find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelBuilder3 : MonoBehaviour
{
    public GameController3 GC;

    public GameObject HolePrefab;

    /// <summary>
    /// x is the number of rows and y the number of columns. Load replaces this default.
    /// </summary>
    public Index SizeField = new Index(6, 12);

    public Vector2 StartGeneratePos;

    public float Offset;

    public int Level;

    /// <summary>
    /// This stays null until Generate runs, so every query here needs Load to have run first.
    /// </summary>
    private List<HoleController3> board;

    public List<HoleController3> GetCanMarkHole()
    {
        List<HoleController3> result = new List<HoleController3>();
        foreach (HoleController3 current in this.board)
        {
            if (current.CanMark)
            {
                result.Add(current);
            }
        }
        return result;
    }

    /// <summary>
    /// This counts cells that are blocked only by interference, since CanMarkSometime ignores it.
    /// </summary>
    public int CanDigHole()
    {
        int result = 0;
        foreach (HoleController3 current in this.board)
        {
            if (current.CanMarkSometime)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// This is a breadth-first spread over the eight neighbours, starting from the cell nearest
    /// pos. Wave n is swamped after 0.4 × n seconds.
    /// </summary>
    public float StartWaveSwamp(Vector3 pos)
    {
        Index[] indexes = new Index[]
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
        List<HoleController3> passed = new List<HoleController3>();
        List<HoleController3> nextWave = new List<HoleController3>();
        List<HoleController3> newNextWave = new List<HoleController3>();
        // The first cell always wins the first comparison.
        float dist = float.MaxValue;
        HoleController3 start = null;
        foreach (HoleController3 current in this.board)
        {
            float di = Vector3.Distance(current.transform.position, pos);
            if (dist > di)
            {
                dist = di;
                start = current;
            }
        }
        nextWave.Add(start);
        int countNeighborsThatNotPassed = 0;
        float wave = 0f;
        float delay = 0.4f;
        float delayDuration = 0f;
        // Each pass first collects the unvisited neighbours of the current wave, then swamps that
        // wave, then moves on. The pass that finds no new neighbours still swamps its wave before
        // breaking. On a 3×3 board started at a corner, the corner goes at 0.4 s, its 3 neighbours
        // at 0.8 s and the other 5 at 1.2 s.
        for (;;)
        {
            wave += 1f;
            foreach (HoleController3 current in nextWave)
            {
                for (int i = 0; i < indexes.Length; i++)
                {
                    Index index = indexes[i];
                    // Find also returns inactive cells, so the wave passes through disabled
                    // positions too.
                    HoleController3 neighbor = this.board.Find((HoleController3 x) => x.Index == current.Index + index);
                    if (neighbor != null && !passed.Contains(neighbor) && !nextWave.Contains(neighbor) && !newNextWave.Contains(neighbor))
                    {
                        countNeighborsThatNotPassed++;
                        newNextWave.Add(neighbor);
                    }
                }
            }
            foreach (HoleController3 current in nextWave)
            {
                // Every cell returns the same particle timing, so keeping only the last value
                // loses nothing.
                delayDuration = current.Swamp(delay * wave);
            }
            passed.AddRange(nextWave);
            nextWave = newNextWave;
            newNextWave = new List<HoleController3>();
            if (countNeighborsThatNotPassed == 0)
            {
                break;
            }
            countNeighborsThatNotPassed = 0;
        }
        // In the 3×3 example the result is the effect time plus 1.2 s.
        return delayDuration + delay * wave;
    }

    /// <summary>
    /// IsMarked already excludes dug cells, so this returns marked, undug, active, uncovered cells.
    /// </summary>
    public List<HoleController3> GetCanDigHoles()
    {
        List<HoleController3> result = new List<HoleController3>();
        foreach (HoleController3 current in this.board)
        {
            if (current != null && current.gameObject.activeInHierarchy && !current.IsCover && current.IsMarked)
            {
                result.Add(current);
            }
        }
        return result;
    }

    /// <summary>
    /// This is a greedy nearest-neighbour ordering of the same cells that GetCanDigHoles selects,
    /// starting from posFrom. The strict comparison keeps the earliest cell on ties. From (0,0)
    /// with targets (5,0), (1,0) and (2,0), the order is (1,0), (2,0), (5,0).
    /// </summary>
    public List<Vector3> PathDji(Vector3 posFrom)
    {
        List<Vector3> all = new List<Vector3>();
        foreach (HoleController3 current in this.board)
        {
            if (current != null && current.gameObject.activeInHierarchy && !current.IsCover && current.IsMarked)
            {
                all.Add(current.transform.position);
            }
        }
        List<Vector3> result = new List<Vector3>();
        Vector3 prev = posFrom;
        int count = all.Count;
        for (int i = 0; i < count; i++)
        {
            Vector3 pos = all[0];
            float d = Vector3.Distance(prev, all[0]);
            for (int j = 0; j < all.Count; j++)
            {
                if (d > Vector3.Distance(prev, all[j]))
                {
                    pos = all[j];
                    d = Vector3.Distance(prev, all[j]);
                }
            }
            result.Add(pos);
            prev = pos;
            all.Remove(pos);
        }
        return result;
    }

    /// <summary>
    /// Rows (i) step down by Offset and columns (j) step right. With start (0,0) and Offset 10,
    /// cell (1,2) is placed at anchored position (20,-10).
    /// </summary>
    private void Generate()
    {
        this.board = new List<HoleController3>();
        Vector2 anchoredPosition = this.StartGeneratePos;
        for (int i = 0; i < this.SizeField.x; i++)
        {
            for (int j = 0; j < this.SizeField.y; j++)
            {
                GameObject hole = UnityEngine.Object.Instantiate<GameObject>(this.HolePrefab);
                hole.transform.SetParent(base.transform);
                RectTransform tr = hole.GetComponent<RectTransform>();
                HoleController3 hl = hole.GetComponent<HoleController3>();
                hl.Index = new Index(i, j);
                hl.lvl = this;
                this.board.Add(hl);
                tr.anchoredPosition = anchoredPosition;
                tr.localScale = Vector3.one;
                anchoredPosition = new Vector2(anchoredPosition.x + this.Offset, anchoredPosition.y);
            }
            anchoredPosition = new Vector3(this.StartGeneratePos.x, anchoredPosition.y - this.Offset);
        }
    }

    /// <summary>
    /// The level sprite is chosen by the ImageForLvl value, and Other also hides it. Level 1 plays
    /// an extra intro line.
    /// </summary>
    public void Load()
    {
        this.Level = (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel);
        LvlData lvlData = JsonLvl.ReadLevel(this.Level, false);
        this.StartGeneratePos = new Vector2((float)lvlData.startPosX, (float)lvlData.startPosY);
        this.Offset = (float)lvlData.offset;
        this.SizeField = lvlData.sixeField;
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
        // Disabling runs as its own pass, before any treasure or stone is placed.
        foreach (NodeData nodeData in lvlData.node)
        {
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == nodeData.Index);
            if (!nodeData.Enable)
            {
                holeController.gameObject.SetActive(false);
            }
        }
        foreach (NodeData nodeData in lvlData.node)
        {
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == nodeData.Index);
            if (nodeData.Enable)
            {
                if (nodeData.HasTreasure)
                {
                    // Coins add 1 to CountTreasure, bonus shovels add 0 and any other type adds 2.
                    holeController.SetTreasure((int)nodeData.typeTreasure, (int)nodeData.rotationTreasure);
                    if (nodeData.typeTreasure == TypeTreasure.Coin)
                    {
                        this.GC.CountTreasure++;
                    }
                    else if (nodeData.typeTreasure != TypeTreasure.BonusShovel)
                    {
                        this.GC.CountTreasure += 2;
                    }
                }
                if (nodeData.HasStone)
                {
                    holeController.SetStone((int)nodeData.typeStone, (int)nodeData.rotationStone);
                }
            }
        }
        if (lvlData.interfere != null)
        {
            foreach (InterfereType item in lvlData.interfere)
            {
                GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.GC.PrefabsInterfere[(int)item]);
                go.transform.SetParent(base.transform);
            }
        }
        if (lvlData.hasBoard)
        {
            UnityEngine.Object.Instantiate<GameObject>(this.GC.BigBoard);
        }
    }

    /// <summary>
    /// Each offset is added to the anchor cell's Index. An offset that lands off the board makes
    /// Find return null, and the assignment then throws.
    /// </summary>
    public void TakePlaceTreasure(Index offset, List<Index> mas, TreasureController3 tr)
    {
        foreach (Index index in mas)
        {
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == index + offset);
            holeController.Treasure = tr;
        }
    }

    /// <summary>
    /// Each covered cell is also flagged UnderStone and recorded in the stone's HoleUnderMe, so
    /// breaking the stone frees all of them together.
    /// </summary>
    public void TakePlaceStone(Index offset, List<Index> mas, StoneController3 st)
    {
        foreach (Index index in mas)
        {
            HoleController3 holeController = this.board.Find((HoleController3 x) => x.Index == index + offset);
            holeController.Stone = st;
            holeController.UnderStone = true;
            st.HoleUnderMe.Add(holeController);
        }
    }
}
