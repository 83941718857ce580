/*
 * Builds the playing board at runtime from level data. Load reads the current level number,
 * creates a rectangular grid of HoleController cells with Generate, disables missing cells, then
 * places treasures and stones, which call back into TakePlaceTreasure and TakePlaceStone to link
 * cells together. The board list is the shared state, and every lookup is a linear Find by Index.
 * StartWaveSwamp and PathDji read the finished board, so Load must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelBuilder : MonoBehaviour {

	public GameController GC;

	public GameObject HolePrefab;
	public Vector2 StartGeneratePos;
	public float Offset;
	public Index SizeField = new Index(6, 12);
	public int Level;

	private List<HoleController> board;

	public float StartWaveSwamp(Vector3 pos)
	{

		// The eight neighbour offsets include diagonals, so the wave spreads in square rings.
		Index[] mas = new Index[8]{ new Index(0, 1), new Index(1, 1), new Index(1, 0), new Index(1, -1), new Index(0, -1), new Index(-1, -1), new Index(-1, 0), new Index(-1, 1)};
		List<HoleController> allHoles = new List<HoleController>();
		List<HoleController> checkHoles = new List<HoleController>();
		List<HoleController> addedHoles = new List<HoleController>();
		float min = float.MaxValue;
		HoleController nearest = null;
		// The wave starts from the cell nearest pos.
		foreach (var item in board)
		{
			float dis = Vector3.Distance(item.transform.position, pos);
			if (min > dis)
			{
				min = dis;
				nearest = item;
			}
		}
		checkHoles.Add(nearest);
		int NeedCheck = 0;
		float delay = 0;
		float waveDelay = 0.4f;
		float delayDuration = 0;
		// Breadth-first flood: each pass swamps the current ring with a delay of 0.4 s times the
		// pass number, queues unvisited neighbours as the next ring, and stops after a pass queues
		// none. From a corner of a 3x3 board the corner gets 0.4 s, its three neighbours 0.8 s and
		// the other five 1.2 s.
		while(true)
		{
			delay++;
			foreach (var hole in checkHoles)
			{
				foreach (var ind in mas)
				{
					// Cells already swamped, in the current ring or already queued are skipped, so
					// each cell is swamped once.
					HoleController adjHole = board.Find(x => x.Index == hole.Index + ind);
					if (adjHole != null && !allHoles.Contains(adjHole) && !checkHoles.Contains(adjHole) && !addedHoles.Contains(adjHole))
					{
						NeedCheck++;
						addedHoles.Add(adjHole);
					}
				}
			}

			foreach (var hole in checkHoles)
			{
				delayDuration = hole.Swamp(waveDelay * delay);
			}

			allHoles.AddRange(checkHoles);

			checkHoles = addedHoles;
			addedHoles = new List<HoleController>();

			// Returns the last cell's effect length plus the last pass's delay; in the 3x3 example
			// that is the effect length plus 1.2 s.
			if (NeedCheck == 0)
				return delayDuration + waveDelay * delay;

			NeedCheck = 0;
		}
	}

	//Тут должен быть проход по полю в конкретном порядке
    public List<Vector3> PathDji()
    {
        List<Vector3> res = new List<Vector3>();

        // Serpentine order: one row runs forward, the next backward, and only active, uncovered
        // cells add a position. A 2x3 board gives (0,0),(0,1),(0,2),(1,2),(1,1),(1,0).
        bool forward = true;
        for (int y = 0; y < SizeField.x; y++)
        {
            int i = forward ? 0 : SizeField.y - 1;
            while (forward? i < SizeField.y : i >= 0)
            {
                HoleController hole = board.Find(x => x.Index == new Index(y, i));
                if (hole != null && hole.gameObject.activeInHierarchy && !hole.IsCover)
                    res.Add(hole.transform.position);
                
                if(forward) //++
					i++;
				else 		//--
					i--;
            }
            forward = !forward;
        }

        return res;
    }

	/// <summary>
	/// Cells are laid out from StartGeneratePos, each one Offset to the right of the previous; each
	/// new x row restarts at the start x and moves Offset lower. Index (x,y) holds row x, column y.
	/// </summary>
	private void Generate ()
	{
		board = new List<HoleController>();
		Vector2 pos = StartGeneratePos;
		for (int x = 0; x < SizeField.x; x++)
		{
			for (int y = 0; y < SizeField.y; y++)
			{
				GameObject go = Instantiate(HolePrefab);
				go.transform.SetParent(transform);
				RectTransform rt = go.GetComponent<RectTransform>();
				HoleController h = go.GetComponent<HoleController>();
				h.Index = new Index(x, y);
				h.lvl = this;
				board.Add(h);
				rt.anchoredPosition = pos;
				rt.localScale = Vector3.one;
				pos = new Vector2(pos.x + Offset, pos.y);
			}
			pos = new Vector3(StartGeneratePos.x, pos.y - Offset);
		}
	}

	public void Load()
	{
		Level = (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel);
		LvlData lvl = JsonLvl.ReadLevel(Level, false);
		StartGeneratePos = new Vector2((float)lvl.startPosX, (float)lvl.startPosY);
		Offset = (float)lvl.offset;
		SizeField = lvl.sixeField;
		GC.BackgroundVisible.sprite = GC.BackSprite[(int)lvl.Back];

		if (Level == 1)
		{
			GC.Peppa.SayHP4();
		}
		
		Generate();
		// Disabling runs as its own pass before placement so TakePlaceStone's activeInHierarchy
		// check sees every disabled cell, wherever it sits in the node list.
		foreach (var node in lvl.node)
		{
			HoleController hole = board.Find(x => x.Index == node.Index);
			if (!node.Enable)
			{
				hole.gameObject.SetActive(false);
			}
		}

		foreach (var node in lvl.node)
		{
			HoleController hole = board.Find(x => x.Index == node.Index);
			if (node.Enable)
			{
				if (node.HasTreasure)
				{
					hole.SetTreasure((int)node.typeTreasure, (int)node.rotationTreasure);
					// Coins and both shovel bonuses are left out of GC.CountTreasure.
					if(node.typeTreasure != TypeTreasure.Coin && node.typeTreasure != TypeTreasure.BonusDiamondShovel && node.typeTreasure != TypeTreasure.BonusShovel)
						GC.CountTreasure++;

				}
				if (node.HasStone)
					hole.SetStone((int)node.typeStone, (int)node.rotationStone);
			}
		}

		// Each interference entry spawns its prefab as a child of the board.
		if (lvl.interfere != null)
		{
			foreach (var item in lvl.interfere)
			{
				var go = Instantiate(GC.PrefabsInterfere[(int)item]);
				go.transform.SetParent(transform);
			}
		}

		if (lvl.hasBoard)
		{
			Instantiate(GC.BigBoard);
		}
	}

	public void TakePlaceTreasure(Index offset, List<Index> mas, TreasureController tr)
	{
		foreach (var item in mas)
		{
			HoleController hole = board.Find(x => x.Index == item + offset);
			hole.Treasure = tr;
		}
	}

	public void TakePlaceStone(Index offset, List<Index> mas, StoneController st)
	{
		Index[] check = new Index[4]{new Index(1, 0), new Index(0, 1), new Index(-1, 0),new Index(0, -1)};

		// Covered cells get the stone in their list and UnderStone set, and the stone records
		// them.
		foreach (var item in mas)
		{
			HoleController hole = board.Find(x => x.Index == item + offset);
			hole.Stone.Add(st);
			hole.UnderStone = true;
			st.HoleUnderMe.Add(hole);
		}

		int hintCount = 0;
		// Active orthogonal neighbours not already linked join the stone's hint list, and the
		// Contains check keeps the stone's own cells and shared neighbours from counting twice. A
		// one-cell stone in the middle of a full board gets NeedDig 4.
		foreach (var item in mas)
		{
			foreach (var ch in check)
			{
				HoleController neighbor = board.Find(x => x.Index == item + ch + offset);
				if (neighbor != null && neighbor.gameObject.activeInHierarchy && !neighbor.Stone.Contains(st))
				{
					neighbor.Stone.Add(st);
					st.HoleForHints.Add(neighbor);
					hintCount++;
				}
			}
		}
		st.NeedDig = hintCount;
	}

}
