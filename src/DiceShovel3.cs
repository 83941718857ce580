/*
 * A shovel sprite that flies, after a short random delay, to the bar of the side that rolled,
 * shrinking as it goes, and on arrival adds one shovel to that side's count.
 */
using DG.Tweening;
using UnityEngine;

public class DiceShovel3 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Invoke("Fly", Random.Range(0.2f, 0.22f));
    }

    void Fly()
    {
        // The target is chosen from Dice3.IsDjiDig, the flag set by the most recent roll. Dji's
        // shovel increments GameController3.ShovelCount, and the pirate's increments
        // Pirate.CanDigHole.
        if (Dice3.IsDjiDig)
        {
            transform.DOMove(GameController3.instance.DjiBar.transform.position, 0.35f).OnComplete(() =>
            {
                GameController3.instance.AddShovelToBar();
                Destroy(this.gameObject);
            }).SetEase(Ease.OutQuad);
            transform.DOScale(Vector3.one * 0.15f, 0.35f).SetEase(Ease.OutQuad);
        }
        else
        {
            transform.DOMove(GameController3.instance.PirateBar.transform.position, 0.35f).OnComplete(() =>
            {
                GameController3.instance.Pirate.AddShovel();
                Destroy(this.gameObject);
            }).SetEase(Ease.OutQuad);
            transform.DOScale(Vector3.one * 0.15f, 0.35f).SetEase(Ease.OutQuad);
        }
    }
}
