/*
 * Builds the hole grid for the current level and answers board-wide questions for the game. Load
 * reads the level data, lays out the grid with Generate, hides disabled cells and places treasures
 * and stones. It also adds interfering objects and totals CountTreasure on GameController2.
 * Afterwards GetCanDigHole and CanDigHole report which cells can be marked, PathDji orders the
 * marked cells into a walking route, and StartWaveSwamp spreads the swamp effect outward from a
 * point in timed rings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelBuilder2 : MonoBehaviour
{
    public GameController2 GC;
    public GameObject HolePrefab;
    public Vector2 StartGeneratePos;
    public Index SizeField = new Index(6, 12);
    public float Offset;
    public int Level;

    /// <summary>
    /// Every generated cell, inactive ones included, filled by Generate; cells are looked up by
    /// Index.
    /// </summary>
    List<HoleController2> board;

    public List<HoleController2> GetCanDigHole()
    {
        List<HoleController2> result = new List<HoleController2>();
        foreach (var item in board)
        {
            if (item.CanMark)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Counts cells that could be marked now or once interferers leave; GameController2 starts the
    /// dig at once when this is 0.
    /// </summary>
    public int CanDigHole()
    {
        int result = 0;
        foreach (var item in board)
        {
            if (item.CanMarkSometime)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// Breadth-first spread over the 8 neighbouring cells, starting from the cell nearest pos. It
    /// returns when the last ring ends, which is that ring's delay plus the sand effect length.
    /// </summary>
    public float StartWaveSwamp(Vector3 pos)
    {
        Index[] indexes = new Index[8] {
            new Index(0, 1),
            new Index(1, 1),
            new Index(1, 0),
            new Index(1, -1),
            new Index(0, -1),
            new Index(-1, -1),
            new Index(-1, 0),
            new Index(-1, 1),
        };
        List<HoleController2> passed = new List<HoleController2>();
        List<HoleController2> nextWave = new List<HoleController2>();
        List<HoleController2> newNextWave = new List<HoleController2>();
        float dist = float.MaxValue;
        HoleController2 start = null;
        foreach (var item in board)
        {
            var di = Vector3.Distance(item.transform.position, pos);
            if (dist > di)
            {
                dist = di;
                start = item;
            }
        }
        nextWave.Add(start);

        int countNeighborsThatNotPassed = 0;
        float wave = 0;
        float delay = 0.4f;
        float delayDuration = 0;

        while (true)
        {
            wave++;
            foreach (var item in nextWave)
            {
                foreach (var ind in indexes)
                {
                    // A neighbour joins the next ring only once, and only if it is in no earlier
                    // or current ring.
                    var it = board.Find(x => x.Index == item.Index + ind);
                    if (it != null && !passed.Contains(it) && !nextWave.Contains(it) && !newNextWave.Contains(it))
                    {
                        countNeighborsThatNotPassed++;
                        newNextWave.Add(it);
                    }
                }
            }

            foreach (var item in nextWave)
            {
                // Every ring waits delay longer than the one before: with delay 0.4, ring n starts
                // at 0.4·n s.
                delayDuration = item.Swamp(delay * wave);
            }

            passed.AddRange(nextWave);
            nextWave = newNextWave;
            newNextWave = new List<HoleController2>();
            
            // Example on a row of three cells started at one end: rings start at 0.4, 0.8 and 1.2
            // s. The third ring finds no new neighbour, so the result is 1.2 plus the sand effect
            // length.
            if (countNeighborsThatNotPassed == 0)
                return delayDuration + delay * wave;
            countNeighborsThatNotPassed = 0;
        }
    }

    /// <summary>
    /// Builds a greedy nearest-neighbour route through the active, uncovered, marked cells,
    /// starting from posFrom. Example: from (0,0) with marks at (5,0), (1,0) and (2,0), the route
    /// is (1,0), (2,0), (5,0). On equal distances the earlier cell in board order wins.
    /// </summary>
    public List<Vector3> PathDji(Vector3 posFrom)
    {
        List<Vector3> all = new List<Vector3>();
        foreach (var item in board)
        {
            if (item != null && item.gameObject.activeInHierarchy && !item.IsCover && item.IsMarked)
            {
                all.Add(item.transform.position);
            }
        }

        List<Vector3> result = new List<Vector3>();
        Vector3 prev = posFrom;
        int c = all.Count;
        for (int j = 0; j < c; j++)
        {
            Vector3 pos = all[0];
            float d = Vector3.Distance(prev, all[0]);
            for (int i = 0; i < all.Count; i++)
            {
                if (d > Vector3.Distance(prev, all[i]))
                {
                    pos = all[i];
                    d = Vector3.Distance(prev, all[i]);
                }
            }
            result.Add(pos);
            prev = pos;
            all.Remove(pos);
        }

        return result;
    }

    /// <summary>
    /// x counts rows going down by Offset and y counts columns going right by Offset, both from
    /// StartGeneratePos; a 6 by 12 field makes 72 cells.
    /// </summary>
    void Generate()
    {
        board = new List<HoleController2>();
        Vector2 vect = StartGeneratePos;
        for (int x = 0; x < SizeField.x; x++)
        {
            for (int y = 0; y < SizeField.y; y++)
            {
                GameObject hole = Instantiate(HolePrefab);
                hole.transform.SetParent(transform);
                RectTransform tr = hole.GetComponent<RectTransform>();
                HoleController2 hl = hole.GetComponent<HoleController2>();
                hl.Index = new Index(x, y);
                hl.lvl = this;
                board.Add(hl);
                tr.anchoredPosition = vect;
                tr.localScale = Vector3.one;

                vect = new Vector2(vect.x + Offset, vect.y);

            }
            vect = new Vector3(StartGeneratePos.x, vect.y - Offset);
        }
    }

    // Управление полем
    public void Load()
    {
        // Relies on CountTreasure being 0 beforehand, since it only adds to it.
        Level = (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel);
        LvlData ld = JsonLvl.ReadLevel(Level, true);
        StartGeneratePos = new Vector2((float)ld.startPosX, (float)ld.startPosY);
        Offset = (float)ld.offset;
        SizeField = ld.sixeField;
        GC.BackgroundVisible.sprite = GC.BackSprite[(int)ld.Back];
        GC.VisibleImageLvl.sprite = GC.ImagesLvl[(int)ld.ImageLvl];
        // An image index of 0 hides the level picture.
        if ((int)ld.ImageLvl == 0)
        {
            GC.VisibleImageLvl.enabled = false;
        }

        if (Level == 1)
        {
            GC.Peppa.SayHP4();
        }
        Generate();
        foreach(var item in ld.node)
        {
            HoleController2 it = board.Find(x => x.Index == item.Index);
            // Disabled cells stay in board but are deactivated, which keeps them out of CanMark
            // and PathDji.
            if (!item.Enable)
            {
                it.gameObject.SetActive(false);
            }
        }
        foreach (var item in ld.node)
        {
            HoleController2 it = board.Find(x => x.Index == item.Index);
            if (item.Enable)
            {
                if (item.HasTreasure)
                {
                    it.SetTreasure((int)item.typeTreasure, (int)item.rotationTreasure);
                    // Coins count 1, bonus shovels 0 and every other treasure 2, the same amounts
                    // DugUpCoin and DigUpTreasure add.
                    if (item.typeTreasure == TypeTreasure.Coin)
                    {
                        GC.CountTreasure += 1;
                    }else if (item.typeTreasure != TypeTreasure.BonusShovel)
                    {
                        GC.CountTreasure += 2;
                    }
                }

                if (item.HasStone)
                {
                    it.SetStone((int)item.typeStone, (int)item.rotationStone);
                }
            }
        }
        if (ld.interfere != null)
        {
            foreach (var item in ld.interfere)
            {
                GameObject go = Instantiate(GC.PrefabsInterfere[(int)item]);
                go.transform.SetParent(transform);
            }
        }

        if (ld.hasBoard)
        {
            Instantiate(GC.BigBoard);
        }
    }
    /// <summary>
    /// Each index in mas, shifted by offset, must name a cell on the board; that cell is pointed at
    /// the treasure.
    /// </summary>
    public void TakePlaceTreasure(Index offset, List<Index> mas, TreasureController2 tr)
    {
        foreach (var item in mas)
        {
            HoleController2 h = board.Find(x => x.Index == item + offset);
            h.Treasure = tr;
        }
    }
    /// <summary>
    /// Also sets UnderStone and records each cell in the stone's HoleUnderMe list.
    /// </summary>
    public void TakePlaceStone(Index offset, List<Index> mas, StoneController2 st)
    {
        foreach (var item in mas)
        {
            HoleController2 h = board.Find(x => x.Index == item + offset);
            h.Stone = st;
            h.UnderStone = true;
            st.HoleUnderMe.Add(h);
        }
    }
}
