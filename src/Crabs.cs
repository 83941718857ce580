/*
 * Walks a crab along a random closed loop and builds a new loop each time one finishes. Other
 * objects pause and resume it through Stay and ContinueMove. Its trigger marks holes it crosses as
 * taken and releases them on exit. It plays a damage reaction when it meets a Pirate,
 * DjiController or DjiController2. Init first runs 0.3 s after Start.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Crabs : MonoBehaviour, InterferePerson
{
    public SkeletonAnimation Animator;
    public Vector2 StartPos;
    public int MaxPosX, MaxPosY;
    public float Speed = 15f;

    private Tween moveTween;

    public void ContinueMove()
    {
        moveTween.Play();
        Animator.state.SetAnimation(0, "Walk", true);
    }

    public void Init()
    {
        Vector3[] pos = new Vector3[80];
        pos[0] = StartPos;
        // The path ends where it starts, so one loop joins the next without a jump.
        pos[pos.Length - 1] = pos[0];
        for (int i = 1; i < pos.Length - 1; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so x spans -MaxPosX to
            // MaxPosX - 1.
            pos[i] = new Vector2(Random.Range(-MaxPosX, MaxPosX), Random.Range(-MaxPosY, MaxPosY));
        }
        float dist = 0f;
        for (int i = 0; i < pos.Length - 1; i++)
        {
            // Lengths are summed. At Speed 15, a step of length 3 adds 3 / 15 = 0.2 s.
            dist += (pos[i] - pos[i + 1]).magnitude;
        }
        // The duration uses the straight-line length of the points, not the length of the curve; a
        // summed length of 300 gives a 20 s loop.
        float dt = dist / Speed;
        transform.localPosition = pos[0];
        moveTween = transform.DOLocalPath(pos, dt, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(delegate
             {
                 Init();
             });
        SayHints();
    }

    public void Stay()
    {
        moveTween.Pause();
        Animator.state.SetAnimation(0, "Idle" + Random.Range(1, 3), true);
    }

    public void TakeDamage()
    {
        // Fun is not restarted while it is playing. Idle2 is queued to begin 0.15 s before Fun
        // ends.
        if (Animator.state.GetCurrent(0).animation.name != "Fun")
        {
            Animator.state.SetAnimation(0, "Fun", false);
            Animator.state.AddAnimation(0, "Idle2", false, -0.15f);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Pirate pir = other.GetComponent<Pirate>();
        if (pir)
        {
            TakeDamage();
        }
        HoleController2 hole = other.GetComponent<HoleController2>();
        DjiController2 djiC = other.GetComponent<DjiController2>();
        // If one object carries both components, the hole takes priority and the damage reaction
        // is skipped; the same holds for the second pair below.
        if (hole != null)
        {
            hole.TackePlaceInterfere();
        }
        else if (djiC != null)
        {
            TakeDamage();
        }
        HoleController hole2 = other.GetComponent<HoleController>();
        DjiController djiC2 = other.GetComponent<DjiController>();
        if (hole2 != null)
        {
            hole2.TackePlaceInterfere();
        }
        else if (djiC2 != null)
        {
            TakeDamage();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        HoleController crossed = other.GetComponent<HoleController>();
        if (crossed != null)
        {
            crossed.ReleasePlaceInterfere();
        }
        HoleController2 crossed1 = other.GetComponent<HoleController2>();
        if (crossed1 != null)
        {
            crossed1.ReleasePlaceInterfere();
        }
    }

    void Start()
    {
        Animator.state.SetAnimation(0, "Walk", true);
        Invoke("Init", 0.3f);
    }

    void Update()
    {
        if (Animator.state.GetCurrent(0) == null)
        {
            Animator.state.SetAnimation(0, "Idle1", true);
        }
    }

    void SayHints()
    {
        // The hint plays while hintsInterfere is unset or 0. It uses GameController2's Peppa when
        // that instance exists, otherwise GameController's.
        if (PlayerPrefs.GetInt("hintsInterfere") == 0)
        {
            (GameController2.instance ? GameController2.instance.Peppa : GameController.instance.Peppa).SayHP15();
        }
    }

    void Restart()
    {

        Init();
    }
}
