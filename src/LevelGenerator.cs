/*
 * Level editor counterpart of the runtime builder: it builds a grid of Node objects, loads and
 * saves level data through JsonLvl, and keeps the background, level image, interference list and
 * big-board flag that Save writes back. Generate destroys any previous board first, so Load can be
 * repeated. TakePlaceTreasure and TakePlaceStone are all-or-nothing: on any invalid cell they undo
 * the cells already taken and return false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelGenerator : MonoBehaviour {

	public MainEditorLevelController GC;

	public Image BackgroundVisible;
	public Image VisibleImageLvl;

	public GameObject HolePrefab;
	public RectTransform StartGeneratePos;
	public float Offset;
	public Index SizeField = new Index(6, 12);
	public int Level;
	public bool IsGameOnTheBeach;
	public Background GameBackground;
	public ImageForLvl ImageLvl;
	[HideInInspector]
	public List<InterfereType> Interfere;
	[HideInInspector]
	public bool HasBigBoard;

	private List<Node> board;

	/// <summary>
	/// Refuses the placement when a cell is off the board, disabled or already holding a treasure,
	/// and then clears the cells this call already took.
	/// </summary>
	public bool TakePlaceTreasure(Index offset, List<Index> mas, GameObject tr)
	{
		// Collects the cells already assigned so a refusal can roll them back.
		List<Node> holes = new List<Node>();
		foreach (var item in mas)
		{
			Node node = board.Find(x => x.Index == item + offset);
			if (node == null || node.tr != null || !node.Enble)
			{
				foreach (var h in holes)
					h.tr = null;
				return false;
			}
			node.tr = tr;
			holes.Add(node);
		}
		return true;
	}

	public void ChangeBackgroundAndImageLvl()
	{
		BackgroundVisible.sprite = GC.BackSprite[(int)GameBackground];
		VisibleImageLvl.sprite = GC.ImageLvl[(int)ImageLvl];
		VisibleImageLvl.enabled = true;
		// Image index 0 means no level image, so the image is hidden.
		if ((int)ImageLvl == 0)
			VisibleImageLvl.enabled = false;
	}

	public bool TakePlaceStone(Index offset, List<Index> mas, StoneController st)
	{
		List<Node> holes = new List<Node>();

		foreach (var item in mas)
		{
			Node node = board.Find(x => x.Index == item + offset);

			// Clears UnderStone and the stone on the cells this call already marked, so a refused
			// stone doesn't block them.
			if (node == null || node.UnderStone || !node.Enble)
			{
				foreach (var h in holes)
				{
					h.UnderStone = false;
					h.st.Remove(st.gameObject);
				}

				return false;
			}

			node.st.Add(st.gameObject);
            node.UnderStone = true;
			holes.Add(node);
		}
		// Unlike LevelBuilder, no hint neighbours are counted here.
		st.NeedDig = 0;

		return true;
	}

	public void Generate ()
	{
		// Old cells are removed at once with DestroyImmediate before the new grid is built.
		DestroyOldBoard();
		board = new List<Node>();
		Vector2 pos = StartGeneratePos.anchoredPosition;
		for (int x = 0; x < SizeField.x; x++)
		{
			for (int y = 0; y < SizeField.y; y++)
			{
				GameObject go = Instantiate(HolePrefab);
				go.transform.SetParent(transform);
				RectTransform rt = go.GetComponent<RectTransform>();
				Node node = go.GetComponent<Node>();
				node.Index = new Index(x, y);
				node.lvl = this;
				board.Add(node);
				rt.anchoredPosition = pos;
				rt.localScale = Vector3.one;
				pos = new Vector2(pos.x + Offset, pos.y);
			}
			pos = new Vector3(StartGeneratePos.anchoredPosition.x, pos.y - Offset);
		}
	}

	private void DestroyOldBoard()
	{
		if (board == null) return;

		foreach (var item in board)
		{
			// Unity's null check skips cells that were already destroyed.
			if (item)
				DestroyImmediate(item.gameObject);
		}
		board.Clear();
	}

	public void Load()
	{
		// Level and IsGameOnTheBeach select the file, and its settings overwrite the inspector
		// fields.
		LvlData lvl = JsonLvl.ReadLevel(Level, IsGameOnTheBeach);
		StartGeneratePos.anchoredPosition = new Vector2((float)lvl.startPosX, (float)lvl.startPosY);
		Offset = (float)lvl.offset;
		HasBigBoard = lvl.hasBoard;
		SizeField = lvl.sixeField;
		GameBackground = lvl.Back;
		ImageLvl = lvl.ImageLvl;
		// Cleared before refilling so repeated loads do not pile up entries.
		Interfere.Clear();
		if (lvl.interfere != null)
		{
			for (int i = 0; i < lvl.interfere.Length; i++)
			{
				Interfere.Add(lvl.interfere[i]);
			}
		}
		
		Generate();
		// Disabled cells are marked before placement so the TakePlace methods refuse them.
		foreach (var node in lvl.node)
		{
			Node ln = board.Find(x => x.Index == node.Index);
			if (!node.Enable)
			{
				ln.Enble = false;
				ln.EUpdate();
			}
		}

		foreach (var node in lvl.node)
		{
			Node ln = board.Find(x => x.Index == node.Index);
			if (node.Enable)
			{
				if (node.HasTreasure)
					ln.SetTreasure((int)node.typeTreasure, (int)node.rotationTreasure);
				if (node.HasStone)
					ln.SetStone((int)node.typeStone, (int)node.rotationStone);
			}
		}
	}

	/// <summary>
	/// Writes the current field settings and every cell, converted with the explicit NodeData cast,
	/// under the same level number and beach flag Load uses.
	/// </summary>
	public void Save()
	{
		LvlData lvl = new LvlData();
		lvl.startPosX = StartGeneratePos.anchoredPosition.x;
		lvl.startPosY = StartGeneratePos.anchoredPosition.y;
		lvl.offset = Offset;
		lvl.sixeField = SizeField;
		lvl.Back = GameBackground;
		lvl.ImageLvl = ImageLvl;
		lvl.interfere = Interfere.ToArray();
		lvl.hasBoard = HasBigBoard;
		List<NodeData> nodeData = new List<NodeData>();
		foreach (var item in board)
		{
			nodeData.Add((NodeData)item);
		}
		lvl.node = nodeData.ToArray();
		JsonLvl.WriteLevel(lvl, Level, IsGameOnTheBeach);
	}

}
