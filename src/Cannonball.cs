/*
 * Flies a projectile along an ideal ballistic arc from the cannon mouth to a hole, then digs that
 * hole. Shot solves for the launch speed at the fixed Angle, schedules Complete after the computed
 * flight time and returns that time. FixedUpdate places the ball from elapsed time using the
 * closed-form equations.
 */
using UnityEngine;
using Spine;
using DG.Tweening;
using Spine.Unity;

public class Cannonball : MonoBehaviour
{
    public float Angle;
    private Vector3 Offset;
    private float g = 9.81f, time, speed0, mtime;
    private bool flying = true;
    private HoleController3 hole;
    bool isDjiShot;

    public float Shot(HoleController3 hole, Vector3 cannonEnd, bool isDjiShot)
    {
        this.hole = hole;
        this.isDjiShot = isDjiShot;
        transform.position = cannonEnd;
        float xx = hole.transform.position.x;
        float yy = hole.transform.position.y;
        // A target to the left mirrors the angle, so 60 becomes 120; the cosine turns negative and
        // x decreases during flight.
        if (transform.position.x > xx)
            Angle = 180 - Angle;
        Offset = transform.position;
        xx -= Offset.x;
        yy -= Offset.y;
        // This solves y = x tan a − g x² / (2 v² cos² a) for v, using sin 2a = 2 sin a cos a in
        // the denominator.
        speed0 = Mathf.Sqrt(
            g * xx * xx /
            (xx * Mathf.Sin(Angle * 2 * Mathf.PI / 180) - 2 * yy * Mathf.Cos(Angle * Mathf.PI / 180) * Mathf.Cos(Angle * Mathf.PI / 180)));
        // Flight time is horizontal distance over horizontal speed.
        mtime = xx / (speed0 * Mathf.Cos(Angle * Mathf.PI / 180));
        mtime = Mathf.Abs(mtime);
        Invoke("Complete", mtime);
        return mtime;
    }

    void Complete()
    {
        flying = false;
        hole.Dig(isDjiShot);
        Destroy(gameObject);
    }

    void FixedUpdate()
    {
        if (!flying)
            return;
        float xx, yy;
        xx = speed0 * Mathf.Cos(Angle * Mathf.PI / 180) * time;
        xx += Offset.x;
        yy = speed0 * Mathf.Sin(Angle * Mathf.PI / 180) * time - g * time * time / 2;
        yy += Offset.y;
        transform.position = new Vector3(xx, yy);
        time += Time.deltaTime;
    }
}
