/*
 * Drives a Spine-animated parrot that cycles idle animations, faces its movement, and flies a
 * DOTween loop when its trigger touches a HoleController.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Parrot : MonoBehaviour
{

    public SkeletonAnimation Animator;
    public Transform[] Path;
    float prevPosX;
    // Start is called before the first frame update
    void Start()
    {
        // Plays "Idle1" once; Update picks the next idle when the track empties.
        Animator.state.SetAnimation(0, "Idle1", false);
    }

    // Update is called once per frame
    void Update()
    {
         if (Animator.state.GetCurrent(0)==null)
        {
            // Random.Range with int bounds excludes the upper one, so this picks "Idle1" or
            // "Idle2".
            Animator.state.SetAnimation(0, "Idle"+Random.Range(1,3), false);
        }
         // Moving left or standing still unflips the skeleton; moving right flips it.
         if(transform.position.x<=prevPosX)
        {
            Animator.skeleton.FlipX = false;
        }
        else
        {
            Animator.skeleton.FlipX = true;
        }
        prevPosX = transform.position.x;
    }
    
    public Vector3 Swamp()
    {

        Animator.state.SetAnimation(0, "FlyStart", false);
        Animator.state.AddAnimation(0, "FlyCycle", true, 0);
        
        // Path positions are followed by the current position, so the flight ends where it began.
        Vector3[] waypoints = new Vector3[Path.Length + 1];
        for (int i = 0; i < Path.Length; i++)
        {
             waypoints[i] = Path[i].position;
        }
        waypoints[waypoints.Length - 1] = transform.position;


        transform.DOPath(waypoints, 6, PathType.CatmullRom, PathMode.TopDown2D, 10).SetEase(Ease.OutQuint).OnComplete(delegate { Animator.state.SetAnimation(0, "FlyEnd", false); });


        // The tween has not moved the transform yet, so this returns the starting position.
        return transform.position;
    }
    void OnTriggerEnter2D(Collider2D other)
    {

        HoleController hole = other.gameObject.GetComponent<HoleController>();
        if (hole != null)
        {
            hole.Swamp();
        }
    }

    void ig()
    {
        Animator.state.SetAnimation(0, "FlyEnd", false);
    }
}
