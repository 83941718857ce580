/*
 * Runs one animated dice roll: it picks a face from 1 to 6, weighted by the current level, by
 * which side is rolling and by the treasure totals from GameController3, then plays the matching
 * animator trigger. Cast also stores the rolling side in the static IsDjiDig, which other scripts
 * read after the roll, and the dice object destroys itself 3.9 seconds later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Dice3 : MonoBehaviour
{
    public Animator _Animator;
    public static bool IsDjiDig;

    public Transform Side;
    public SpriteRenderer[] Icons;
    public Sprite DjiIcon;
    public Sprite PirateIcon;
    public Canvas mCanvas;

    /// <summary>
    /// Call once per roll; for the pirate the whole object is mirrored on x and moved to a positive
    /// x position before anything else happens.
    /// </summary>
    public void Cast(bool isDjiDig)
    {
        if (!isDjiDig)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.position = new Vector3(Mathf.Abs(transform.position.x), transform.position.y, transform.position.z);
        }
        mCanvas.worldCamera = Camera.main;

        IsDjiDig = isDjiDig;

        var MassDji = GameController3.instance.GetMass.x;
        var MassPirate = GameController3.instance.GetMass.y;

        foreach (var icon in Icons)
        {
            if (IsDjiDig)
            {
                icon.sprite = DjiIcon;
            }
            else
            {
                icon.sprite = PirateIcon;
            }
        }
        int currLvl = (int)BufferManager.GetVar(BufferManager.Vars.CurrentLevel);
        int randValue = 0;
        // On levels 1 to 3, rolls for Dji come out high most of the time: chance spans 0 to 100,
        // so 11 of its 101 values give 1 to 3 and the rest give 4 to 6.
        if (currLvl <= 3 && IsDjiDig)
        {
            int chance = Random.Range(0, 101);
            if (chance <= 10)
            {
                randValue = Random.Range(1, 4);
            }
            else
            {
                randValue = Random.Range(4, 7);
            }
        }
        else
        {
            int chance = Random.Range(0, 101);
            // The rolling side gets the low-roll odds of 36 in 101 when it trails the other side
            // by at least 2 treasure points. Otherwise the odds are 56 in 101. For example, a
            // pirate roll with Dji ahead 4 to 1 uses the 35 threshold.
            if (IsDjiDig ? MassPirate - MassDji >= 2f : MassDji - MassPirate >= 2f)
            {
                if (chance <= 35)
                {
                    randValue = Random.Range(1, 4);
                }
                else
                {
                    randValue = Random.Range(4, 7);
                }
            }
            else
            {
                if (chance <= 55)
                {
                    randValue = Random.Range(1, 4);
                }
                else
                {
                    randValue = Random.Range(4, 7);
                }
            }
        }

        // Pirate rolls are capped at 4, so a drawn 5 or 6 plays trigger "4".
        if (!isDjiDig && randValue > 4) randValue = 4;

        _Animator.SetTrigger(randValue.ToString());

        // Invoked by name, so the private Destroy below must keep that exact name.
        Invoke("Destroy", 3.9f);
    }

    private void Destroy()
    {
        DestroyImmediate(gameObject);
    }
}
