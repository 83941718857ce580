/*
 * A moving obstacle that walks across the field from right to left at a random height and restarts
 * at the right edge when it arrives. Its trigger collider tells any hole it overlaps, of either
 * HoleController or HoleController2, that the place is taken, and releases it on exit. It plays
 * Fun when it touches a Dji controller of either kind. Stay and ContinueMove pause and resume the
 * same tween, so a crossing continues from where it stopped.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Tortoise : MonoBehaviour, InterferePerson {

	public SkeletonAnimation Animator;
	public int MaxPosY;
	public float TimeCrosField = 15;
	public int StartLocalPosX = 900;
	private Tween moveTween;
	// Use this for initialization
	void Start () 
	{
		// The first crossing begins 1 second after Start.
		Invoke("Init", 1);
	}

	// Update is called once per frame
	void Update () {
		// Once a non-looping animation such as Fun ends, the track empties and Idle1 loops.
		if(Animator.state.GetCurrent(0) == null)
		{
			Animator.state.SetAnimation(0, "Idle1", true);
		}
	}
	public void Init()
	{
		Animator.state.SetAnimation(0, "Walk", true);
		// Random.Range on ints excludes the max, so MaxPosY 300 gives a y from -300 to 299.
		transform.localPosition = new Vector3(StartLocalPosX, Random.Range(-MaxPosY, MaxPosY));
		Vector3 target = new Vector3(-StartLocalPosX, transform.localPosition.y);
		// A linear move to the mirrored x over TimeCrosField seconds; OnComplete calls Init again,
		// which repositions the tortoise and starts a new tween, so the walk loops.
		moveTween = transform.DOLocalMove(target, TimeCrosField).SetEase(Ease.Linear).OnComplete(()=>
		{
			Init();
			
		});
		SayHints();
	}

	void SayHints()
	{
		// Asks again on every crossing until SayHP15's audio callback sets hintsInterfere.
		if(PlayerPrefs.GetInt("hintsInterfere") == 0)
		{
			(GameController2.instance ? GameController2.instance.Peppa : GameController.instance.Peppa).SayHP15();
		}
	}
	void OnTriggerEnter2D(Collider2D other) 
	{
		HoleController2 hole = other.GetComponent<HoleController2>();
		DjiController2 dji = other.GetComponent<DjiController2>();
		// Within each controller family a hole takes priority over Dji, and both families are
		// checked on every enter.
		if(hole != null)
		{
			hole.TackePlaceInterfere();

		}else if(dji != null)
		{
			TakeDamage();
		}
		HoleController hole2 = other.GetComponent<HoleController>();
		DjiController dji2 = other.GetComponent<DjiController>();
		if(hole2 != null)
		{
			hole2.TackePlaceInterfere();
			
		}else if(dji2 != null)
		{
			TakeDamage();
		}
	}
	void OnTriggerExit2D(Collider2D other) 
	{
		HoleController2 hole = other.GetComponent<HoleController2>();
		if(hole != null)
		{
			hole.ReleasePlaceInterfere();
		}
		HoleController hole2 = other.GetComponent<HoleController>();
		if(hole2 != null)
		{
			hole2.ReleasePlaceInterfere();
		}
	}
	public void ContinueMove()
	{
		moveTween.Play();
		Animator.state.AddAnimation(0, "Walk", true, 0.2f);
	}

	public void Stay()
	{
		moveTween.Pause();
		Animator.state.SetAnimation(0, "Idle1", true);
	}

	public void TakeDamage()
	{
		// Restarting only when Fun is not current keeps repeated hits from replaying it from the
		// start.
		if(Animator.state.GetCurrent(0).animation.name != "Fun")
			Animator.state.SetAnimation(0, "Fun", false);
	}
}
