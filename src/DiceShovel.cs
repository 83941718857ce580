/*
 * Shortly after spawning, flies the shovel toward the Dji bar or the pirate bar, chosen by
 * Dice.IsDjiDig, and shrinks it on the way. When the move completes it credits the shovel to that
 * side and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class DiceShovel : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("Fly", Random.Range(0.2f, 0.22f));
	}

    void Fly()
    {
        if (Dice.IsDjiDig)
        {
            transform.DOMove(GameController2.instance.DjiBar.transform.position, 0.35f).OnComplete(() => { GameController2.instance.AddShovelToBar(); Destroy(gameObject); }).SetEase(Ease.InCubic);
            transform.DOScale(Vector3.one * 0.15f, 0.35f).SetEase(Ease.InCubic);
        }
        else
        {
            transform.DOMove(GameController2.instance.PirateBar.transform.position, 0.35f).OnComplete(() => { GameController2.instance.Pirate.AddShovel(); Destroy(gameObject); }).SetEase(Ease.InCubic);
            transform.DOScale(Vector3.one * 0.15f, 0.35f).SetEase(Ease.InCubic);
        }
    }
}
