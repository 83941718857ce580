/*
 * On start, picks pr - 16 or pr - 18 with equal odds, since Random.Range(1, 3) yields 1 or 2, and
 * fires the StopSay animator trigger once the clip length has passed. Finish fires Say, plays pr -
 * 17, and after its length calls GTSB to change scene.
 */
using UnityEngine;
using DG.Tweening;
public class PirateSwamp : MonoBehaviour {

	public GoToSceneButton GTSB;
	Animator animator;
	void Start()
	{
		animator = GetComponent<Animator>();

		if(Random.Range(1, 3) == 1)
		{
			AudioController.PlayHints("pr - 16", lenghAudio =>
			{
				DOVirtual.DelayedCall(lenghAudio,()=>
				{
					animator.SetTrigger("StopSay");
				});
			});
		}else
		{
			AudioController.PlayHints("pr - 18", lenghAudio =>
			{
				DOVirtual.DelayedCall(lenghAudio,()=>
				{
					animator.SetTrigger("StopSay");
				});
			});
		}
	}

	void Finish()
	{
		animator.SetTrigger("Say");
		AudioController.PlayHints("pr - 17", lenghAudio =>
		{
			Invoke("Go", lenghAudio);
		});
	}

	void Go()
	{
		GTSB.ExternalGoToScene();
	}

}
