/*
 * Moves the board up and down on a timed loop. After TimeClose seconds it rises to y 7.5. After
 * TimeOpen more seconds it tries to lower to y 1, waiting while digging is in progress. Holes it
 * overlaps are covered and uncovered through its trigger events.
 */
using UnityEngine;
using DG.Tweening;

public class BigBoard: MonoBehaviour
{
    public int TimeOpen = 50;
    public int TimeClose = 40;

    void Start()
    {
        GameController.instance.Peppa.SayHP16();
        Invoke("Uncover", TimeClose);
    }

    void Cover()
    {
        if (GameController.instance.IsExcavate)
        {
            TryCover();
            return;
        }
        transform.DOMove(new Vector2(transform.position.x, 1f), 2f).SetEase(Ease.InOutBack);
        Invoke("Uncover", TimeClose);
    }

    void Uncover()
    {
        transform.DOMove(new Vector2(transform.position.x, 7.5f), 2f).SetEase(Ease.InOutBack);
        Invoke("TryCover", TimeOpen);
    }

    void TryCover()
    {
        // While IsExcavate is true this retries every half second. Once it is false, Cover runs 5
        // s later and checks IsExcavate again, because digging may start during that wait.
        if (!GameController.instance.IsExcavate)
            Invoke("Cover", 5f);
        else
            Invoke("TryCover", 0.5f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        HoleController holeCtrl = other.gameObject.GetComponent<HoleController>();
        if (holeCtrl != null)
            holeCtrl.CoverHole();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        HoleController holeCtrl = other.gameObject.GetComponent<HoleController>();
        if (holeCtrl != null)
            holeCtrl.UncoverHole();
    }
}
