/*
 * Drives a talking character's voice hints. Each public Say method asks AudioController.PlayHints
 * to play a clip keyed "hp - N" or "pr - N". The callback receives a length that is used as
 * seconds: it starts the speaking animation and schedules StopSay after that many seconds. Some
 * methods first wait with a DOTween delay, pick N at random, run a caller's callback, or read and
 * set PlayerPrefs flags so a hint is heard only once. Update keeps track 0 busy with a random idle
 * whenever nothing plays, and Start applies the saved skin.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
public class PeppaGame : MonoBehaviour {

	/// <summary>
	/// Spine skeleton whose track 0 carries every Say, SayCycle and Idle animation driven here.
	/// </summary>
	public SkeletonAnimation Animator;
	public void SayHP4()
	{
		// The hint is requested 2 seconds after the call, not immediately.
		DOVirtual.DelayedCall(2, () => AudioController.PlayHints("hp - 4", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); }));
	}

	public void SayHP5()
	{
		AudioController.PlayHints("hp - 5", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}

	public void SayHP6()
	{
		AudioController.PlayHints("hp - 6", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}

	public void SayHP7()
	{
		AudioController.PlayHints("hp - 7", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}

	public void SayHP8_11()
	{
		// Random.Range on ints excludes the upper bound, so this picks 8, 9, 10 or 11.
		int rand = Random.Range(8, 12);
		AudioController.PlayHints("hp - "+ rand, lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio);});
	}
	public void SayHP12()
	{
		AudioController.PlayHints("hp - 12", lenghAudio => { StartAnimSay(); Invoke("StopSay", lenghAudio); });
	}


	public void SayHP13()
	{
		AudioController.PlayHints("hp - 13", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio);});
	}

	public void SayHP14(System.Action callback)
	{
		// After a 3-second wait, the callback runs as soon as the audio callback fires, before the
		// speaking animation starts.
		DOVirtual.DelayedCall(3, () => AudioController.PlayHints("hp - 14", lenghAudio =>
		{
			callback();
			StartAnimSay();
			Invoke("StopSay", lenghAudio);
		}));
	}
	public void SayHP15()
	{
		// Sets hintsInterfere once the hint's callback fires, which stops Tortoise from requesting
		// this hint again.
		DOVirtual.DelayedCall(3,() => AudioController.PlayHints("hp - 15", lenghAudio => { StartAnimSay(); Invoke("StopSay", lenghAudio); PlayerPrefs.SetInt("hintsInterfere", 1); }));
	}

	public void SayHP16()
	{
		DOVirtual.DelayedCall(2, () =>
		{
			// Plays only while bigBoard is 0; the audio callback sets it to 1 so later calls stay
			// silent.
			if(PlayerPrefs.GetInt("bigBoard") == 0)
				AudioController.PlayHints("hp - 16", lenghAudio => { StartAnimSay(); Invoke("StopSay", lenghAudio);PlayerPrefs.SetInt("bigBoard", 1); });
		});
	}

	public void SayHP17(System.Action callback)
	{
		// The first call plays hint 17 and runs callback from the audio callback; later calls run
		// callback at once. The flag is set right after the audio is requested, not when it
		// finishes.
		if(PlayerPrefs.GetInt("hintsDS") == 0)
		{
			AudioController.PlayHints("hp - 17", lenghAudio => 
			{
				StartAnimSay();
				Invoke("StopSay", lenghAudio); 
				callback();
			});
		}else
		{
			callback();
		}
		PlayerPrefs.SetInt("hintsDS", 1);

	}
	public void SayHP18(System.Action callback)
	{
		// Same pattern as SayHP17, gated by hintsS.
		if(PlayerPrefs.GetInt("hintsS") == 0)
		{
			AudioController.PlayHints("hp - 18", lenghAudio => 
			{
				StartAnimSay();
				Invoke("StopSay", lenghAudio); 
				callback();
			});
		}else
		{
			callback();
		}
		PlayerPrefs.SetInt("hintsS", 1);
	}

	public void SayHP19(System.Action callback)
	{
		// Plays no audio: it runs callback synchronously and then marks hintsC.
		callback();
		PlayerPrefs.SetInt("hintsC", 1);
	}

	public void SayHP20_22(System.Action callback)
	{
		// Picks 20, 21 or 22. The callback runs lenghAudio seconds after the clip callback, at the
		// same moment StopSay fires.
		int rand = Random.Range(20, 23);
		AudioController.PlayHints("hp - " + rand, lenghAudio =>
		{
			StartAnimSay();
			Invoke("StopSay", lenghAudio);
			DOVirtual.DelayedCall(lenghAudio,()=>
			{
				callback();
			});
		});
	}

	public void SayHP23_26()
	{
		int rand = Random.Range(23, 27);
		AudioController.PlayHints("hp - " + rand, lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}
	public void SayHP27_29()
	{
		int rand = Random.Range(27, 30);
		AudioController.PlayHints("hp - " + rand, lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}
	public void SayHP30_31()
	{
		int rand = Random.Range(30, 32);
		AudioController.PlayHints("hp - " + rand, lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}

	public void SayHP33()
	{
		AudioController.PlayHints("hp - 33", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}
	public void SayHP34()
	{
		AudioController.PlayHints("hp - 34", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}
	public void SayHP35()
	{
		AudioController.PlayHints("hp - 35", lenghAudio => { StartAnimSay();Invoke("StopSay", lenghAudio); });
	}

	public void SayHP36(System.Action callback)
	{
		AudioController.PlayHints("hp - 36", lenghAudio =>
		{
			StartAnimSay();
			Invoke("StopSay", lenghAudio);
			// Delays callback by the clip length, as SayHP20_22 does.
			DOVirtual.DelayedCall(lenghAudio,()=>
			{
				callback();
			});
		});
	}

	public void SayHP37(System.Action callback)
	{
		AudioController.PlayHints("hp - 37", lenghAudio =>
		{
			StartAnimSay();
			Invoke("StopSay", lenghAudio);
			DOVirtual.DelayedCall(lenghAudio,()=>
			{
				callback();
			});
		});
	}

	public void SayPirate1_5()
	{
		// Pirate lines use the "pr - N" keys and drive no animation here; the empty lambda ignores
		// the length. This one picks 1 to 5.
		int rand = Random.Range(1, 6);
		AudioController.PlayHints("pr - " + rand, lenghAudio => {});
	}
	public void SayPirate5_7(System.Action callback)
	{
		// Picks 5, 6 or 7 and delays callback by the clip length.
		int rand = Random.Range(5, 8);
		AudioController.PlayHints("pr - " + rand, lenghAudio =>
		{
			DOVirtual.DelayedCall(lenghAudio,()=>
			{
				callback();
			});
		});
	}

	public void SayPirate9_12()
	{
		int rand = Random.Range(9, 13);
		AudioController.PlayHints("pr - " + rand, lenghAudio => {});
	}
	public void SayPirate13_15()
	{
		int rand = Random.Range(13, 16);
		AudioController.PlayHints("pr - " + rand, lenghAudio => {});
	}
	void StartAnimSay()
	{
		// Plays Say once, then queues SayCycle looping after it with no extra delay; only StopSay
		// ends the loop.
		Animator.state.SetAnimation(0, "Say", false);
		Animator.state.AddAnimation(0, "SayCycle", true, 0);
	}
	void StopSay()
	{
		// Replaces whatever runs on track 0 with a single play of Idle1; when it ends, Update
		// picks a new idle.
		Animator.state.SetAnimation(0, "Idle1", false);
	}
	void Start()
	{
		// The key is built from the enum name, giving clothes:wear:Peppa, the same key
		// ShopClothes.WearClothes writes for that character.
		string clothes = PlayerPrefs.GetString("clothes:wear:"+ShopClothes.ClothesFor.Peppa);
		if(!string.IsNullOrEmpty(clothes))
			Animator.skeleton.SetSkin(clothes);
	}
	void Update()
	{
		// Track 0 becomes empty after a non-looping animation ends; this picks Idle1 through
		// Idle6, because the max of 7 is exclusive.
		if(Animator.state.GetCurrent(0) == null)
		{
			Animator.state.SetAnimation(0, "Idle" + Random.Range(1, 7), false);
		}
	}
}
