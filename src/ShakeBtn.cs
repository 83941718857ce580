/*
 * Shakes this object's position for one second every three seconds, starting half a second after
 * Start.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeBtn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Shake", 0.5f, 3f);
    }

    void Shake()
    {
        transform.DOShakePosition(1f, 15f);
    }
}
