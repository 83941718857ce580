/*
 * Holds level data types and the stone obstacle on the dig grid. Index is a grid coordinate with
 * component-wise ==, != and +, and LvlData and NodeData describe a level and each of its grid
 * nodes. A StoneController covers the holes in HoleUnderMe and is lifted either after NeedDig Dig
 * calls or at once through the diamond-shovel dialog. Both paths notify every covered hole, play
 * an animation and destroy the object 2 seconds later. Map is a 7x7 shape centred on cell [3][3],
 * which GetSelectedIndex reads as offsets and RotateClockwise turns.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

[System.Serializable]
public  struct Index
{
	public int x;
	public int y;
	public Index(int x, int y)
	{

		this.x = x;
		this.y = y;
	}
	/// <summary>
	/// Equality compares both components; + adds them, so (1,2) + (-1,0) = (0,2).
	/// </summary>
	static public bool operator ==(Index a, Index b)
	{
		return a.x == b.x && a.y == b.y;
	}
	static public bool operator !=(Index a, Index b)
	{
		return a.x != b.x || a.y != b.y;
	}
	static public Index operator +(Index a, Index b)
	{
		return new Index(a.x + b.x, a.y + b.y);
	}
}
public class LvlData
{

	public double startPosX;
	public double startPosY;
	public double offset;
	public Index sixeField;
	public bool hasBoard;
	public InterfereType[] interfere;
	public Background Back;
	public ImageForLvl ImageLvl;
	public NodeData[] node;
}
public struct NodeData
{
	public bool Enable;
	public bool HasTreasure;
	public bool HasStone;
	public bool UnderStone;
	public Index Index;
	public Rotation rotationTreasure;
	public Rotation rotationStone;
	public TypeTreasure typeTreasure;
	public TypeStone typeStone;
	public NodeData(bool Enable, bool HasTreasure, bool HasStone, bool UnderStone, Index Index, Rotation rotationTreasure, Rotation rotationStone, TypeTreasure typeTreasure, TypeStone typeStone)
	{

		this.Enable = Enable;
		this.HasTreasure = HasTreasure;
		this.HasStone = HasStone;
		this.UnderStone = UnderStone;
		this.Index = Index;
		this.rotationTreasure = rotationTreasure;
		this.rotationStone = rotationStone;
		this.typeTreasure = typeTreasure;
		this.typeStone = typeStone;
	}
}

public class StoneController : MonoBehaviour {
	/// <summary>
	/// The number of Dig calls that lifts the stone; DigBesideTreasure lowers it together with the
	/// counter.
	/// </summary>
	public int NeedDig;
	private int digHole;
	public ParticleSystem Dust;
	public SpriteRenderer SpriteStone;
	public Animator _Animator;
	public SkeletonAnimation SpineAnimator;
	public DiamondShovelUseDialog Dialog;
	public List<HoleController> HoleUnderMe = new List<HoleController>();
	/// <summary>
	/// Holes told to show their dig hint the first time the stone hint plays.
	/// </summary>
	public List<HoleController> HoleForHints = new List<HoleController>();
	public ArrayLayout Map;
	void Start()
	{
		ShowHintsDig();
		SpineAnimator.state.SetAnimation(0, "Idle", false);
	}
	void ExtractStone(bool playAnimFly = true)
	{
		// Tells each covered hole first, then schedules DestroyStone in 2 seconds. playAnimFly
		// chooses between the Animator Fly trigger, used for normal digging, and the Spine Hit
		// animation, used by the diamond shovel.
		foreach(HoleController hole in HoleUnderMe)
		{
			hole.ExtractStone();
		}
		Invoke("DestroyStone", 2f);
		if(playAnimFly)
		{
			_Animator.SetTrigger("Fly");
		}else
		{
			SpineAnimator.state.SetAnimation(0, "Hit", false);
		}
		print("rock dig");
	}

	public void OnDown()
	{
		// With a diamond shovel in stock, the dialog offers to use it on this stone; otherwise it
		// offers to buy one.
		if(GameController.instance.DiamondShovelCount > 0)
		{
			Dialog.ShovDialog(this);
		}
		else
		{
			Dialog.ShovBuyDShovel();
		}
	}

	public void ExtractByDShovel()
	{
		// Hit plays at once, the fade starts at 1 s and lasts 0.8 s, and the object is destroyed
		// at 2 s; removing the Button stops further taps from reopening the dialog.
		ExtractStone(false);
		GameController.instance.DiamondShovelUsed();
		Invoke("CrashStone", 1f);
		Destroy(GetComponent<Button>());
	}

	void CrashStone()
	{
		if(Dust != null)
			Dust.Play(true);
		SpriteStone.DOFade(0, 0.8f);
	}
	void DestroyStone()
	{
		Destroy(gameObject);
	}

	public void Dig(HoleController hole)
	{
		digHole++;
		// Uses equality, not >=, so the stone lifts exactly on the NeedDig-th counted dig.
		if(NeedDig == digHole)
		{
			ExtractStone();

		}

	}

	public List<Index> GetSelectedIndex()
	{
		List<Index> selectedIndexAll = new List<Index>();
		for (int i = 0; i < Map.rows.Length; i++) 
		{
			for(int j = 0; j < Map.rows[i].row.Length; j++)
			{
				if(Map.rows[i].row[j])
				{
					// Row i and column j become an offset from the centre: cell [3][3] gives (0,0)
					// and cell [0][6] gives (-3,3).
					selectedIndexAll.Add(new Index(i-3, j-3));
				}
			}
		}
		return selectedIndexAll;
	}

	public void DigBesideTreasure()
	{
		// Lowers the target and the count together, so the remaining digs stay the same: NeedDig 3
		// with 1 dug becomes 2 with 0 dug, still two to go.
		NeedDig--;
		digHole--;
	}
	public void Swamp()
	{
		// Resets progress so every one of the NeedDig digs is needed again.
		digHole = 0;
	}
	public void RotateClockwise()
	{
		ArrayLayout newMap = new ArrayLayout();
		for(int i = 0; i < newMap.rows.Length; i++)
			newMap.rows[i].row = new bool[7];
		for (int i = 0; i < Map.rows.Length; i++) 
		{
			for(int j = 0; j < Map.rows[i].row.Length; j++)
			{
				// Computes new[i][j] = old[6-j][i] for the 7-row map: old [0][0] lands at new
				// [0][6], and old [6][0] at new [0][0].
				newMap.rows[i].row[j] = Map.rows[Map.rows.Length - j - 1].row[i];

			}
		}
		Map = newMap;
		// Turns the object by -90 degrees about z to match the rotated shape.
		transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 90);
	}
	void ShowHintsDig()
	{
		// Runs only while hintsStone is 0; the flag is set inside Peppa's callback, after
		// SayHP14's 3-second delay.
		if(PlayerPrefs.GetInt("hintsStone") == 0)
		{
			GameController.instance.Peppa.SayHP14(()=>
			{
				foreach(HoleController h in HoleForHints)
				{
					h.ShowHintsDig();
				}
				PlayerPrefs.SetInt("hintsStone", 1);
			});
		}
	}
}
