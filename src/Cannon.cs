/*
 * Fires one cannonball per ShotInterval at each hole the builder reported when Shot was called.
 * After the last ball lands, it hands control back to the game controller. Shot only fills the
 * queue and starts the firing animation. Update drains the queue, gated by the reload flag.
 * IsDjiCannon picks both the animation suffix and which finish routine runs.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Cannon : MonoBehaviour
{
    public SkeletonAnimation CannonAnimator;
    public ParticleSystem BoomParticle;
    public GameObject PrefabCannonball;
    public Transform CannonEnd;
    public float ShotInterval = 2f;
    public bool IsDjiCannon;

    private List<HoleController3> needBreak;
    private bool reload;

    public void Shot()
    {
        // The queue is replaced rather than appended to, so calling Shot again drops any holes not
        // yet targeted.
        needBreak = GameController3.instance.Builder.GetCanDigHoles();
        CannonAnimator.state.SetAnimation(0, "ShotShip" + (IsDjiCannon ? 1 : 2), true);
    }

    void Update()
    {
        if (!reload && needBreak != null && needBreak.Count > 0)
        {
            Cannonball cannonball = Instantiate(PrefabCannonball).GetComponent<Cannonball>();
            BoomParticle.Play();
            AudioController.PlaySound("Shoot");
            float flyTime = cannonball.Shot(needBreak[0], CannonEnd.position, IsDjiCannon);
            needBreak.RemoveAt(0);
            // After the last shot, the idle animation returns after ShotInterval. The finish call
            // waits for that ball's flight time plus ShotInterval, so it runs after Complete has
            // dug the hole.
            if (needBreak.Count == 0)
            {
                DOVirtual.DelayedCall(ShotInterval, delegate
                {
                    CannonAnimator.state.SetAnimation(0, "IdleShip" + (IsDjiCannon ? 1 : 2), true);
                });
                DOVirtual.DelayedCall(flyTime + ShotInterval, delegate
                {
                    if (IsDjiCannon)
                    {
                        GameController3.instance.DjiFinishDig();
                    }
                    else
                    {
                        StartCoroutine(GameController3.instance.PirateFinishDig());
                    }
                });
            }
            // The flag blocks further shots until ShotInterval has passed.
            reload = true;
            DOVirtual.DelayedCall(ShotInterval, delegate
            {
                reload = false;
            });
        }
    }
}
