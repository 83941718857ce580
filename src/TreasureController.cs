/*
 * Buried treasure spanning the grid cells marked in Map, dug up once each of those cells has been
 * dug by a different hole. Dig counts distinct holes. On completion, DigUp releases the holes,
 * reveals the first child, and picks by runtime type the GameController counter and Peppa hint
 * that apply. MoveToSlot then flies the object to that counter, runs the chosen callback and
 * destroys the object. Swamp clears progress, and GetSelectedIndex and RotateClockwise work as in
 * StoneController.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class TreasureController : MonoBehaviour {
	public GameObject BigHole;
	public ParticleSystem Shiny;
	public ArrayLayout Map;

	/// <summary>
	/// The number of distinct holes dug so far; it always equals holes.Count.
	/// </summary>
	private int countDigHole;
	private List<HoleController> holes = new List<HoleController>();
	private float durationFly = 2f;
	/// <summary>
	/// Assigned in DigUp before MoveToSlot and run by the move's OnComplete.
	/// </summary>
	private TweenCallback callback;

	public bool Dig(HoleController hole)
	{
		// Repeated reports from the same hole are ignored and return false.
		if(!holes.Contains(hole))
		{
			countDigHole++;
			holes.Add(hole);
			// Returns true only on the completing dig: with four marked cells, the fourth distinct
			// hole returns true and triggers DigUp.
			if(countDigHole == GetSelectedIndex().Count)
			{
				DigUp();
				return true;
			}else
			{

				return false;
			}

		}else
			return false;

	}
	void DigUp()
	{
		foreach(HoleController hole in holes)
		{
			// Passes true when there is no BigHole object to show instead.
			hole.ExtractTreasure(BigHole == null);
		}

		transform.GetChild(0).gameObject.SetActive(true);
		// The subtype checks come first; anything else goes straight to the treasure counter
		// without a hint. In the other branches MoveToSlot runs inside Peppa's callback, at once
		// when the hint was already heard or, for coins, always.
		if(this is CoinController)
		{
			GameController.instance.Peppa.SayHP19(()=>
			{
				callback = () => {GameController.instance.DugUpCoin();};
				MoveToSlot(GameController.instance.CoinText.transform.position);
				Shiny.Play();
			});
		}else if(this is DiamondShovelBonus)
		{
			GameController.instance.Peppa.SayHP17(()=>
			{
				callback = () => {GameController.instance.DigUpBonusDiamondShovel();};
				MoveToSlot(GameController.instance.DiamondShovelText.transform.position);
			});
		}else if(this is ShovelBonus)
		{
			GameController.instance.Peppa.SayHP18(()=>
			{
				callback = () => {GameController.instance.DigUpBonusShovel();};
				MoveToSlot(GameController.instance.ShovelText.transform.position);
			});
		}else
		{
			callback = () => {GameController.instance.DigUpTreasure();};
			MoveToSlot(GameController.instance.TreasureText.transform.position);
		}
		print("dig treasure!");

		transform.GetChild(0).gameObject.SetActive(true);
		if(BigHole != null)
		{
			BigHole.SetActive(true);
			BigHole.transform.SetParent(transform.parent);
		}
	}

	void MoveToSlot(Vector3 toPos)
	{
		// Shrinks to 70% over the same 2 seconds as the move; InQuint makes both start slowly and
		// speed up at the end.
		transform.DOScale(transform.localScale * 0.7f, durationFly).SetEase(Ease.InQuint);
		Tweener tween = transform.DOMove(toPos , durationFly).SetEase(Ease.InQuint).OnComplete(()=>
			{
			callback();
			Destroy(this.gameObject);
			});
		// Registers the move tween with GameController.
		GameController.instance.AddTween(tween);
	}

	public void Swamp()
	{
		countDigHole = 0;
		holes.Clear();
	}
	public List<Index> GetSelectedIndex()
	{
		var selectedIndexAll = new List<Index>();
		for (int i = 0; i < Map.rows.Length; i++) 
		{
			for(int j = 0; j < Map.rows[i].row.Length; j++)
			{
				if(Map.rows[i].row[j])
				{
					selectedIndexAll.Add(new Index(i-3, j-3));
				}
			}
		}
		return selectedIndexAll;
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
				newMap.rows[i].row[j] = Map.rows[Map.rows.Length - j - 1].row[i];
				
			}
		}
		Map = newMap;
		transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 90);
	}
	// Use this for initialization
	void Start () {
		
	}
	

}
