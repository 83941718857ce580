/*
 * Rolls a die for either side. Cast mirrors the die for the pirate side, sets the icons, and draws
 * a result from 1 to 6 weighted by level and by the shovel gap. It caps pirate rolls at 4, fires
 * the matching animator trigger and destroys the die after 3.9 seconds. The static IsDjiDig
 * records whose roll it is, for other scripts to read.
 */
using UnityEngine;

public class Dice : MonoBehaviour {
    public Animator _Animator;
    public static bool IsDjiDig;
    public Transform Side;
    public SpriteRenderer[] Icons;
    public Sprite DjiIcon, PirateIcon;
    public Canvas mCanvas;
    public void Cast(bool isDjiDig) 
    {
        if (!isDjiDig)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.position = new Vector3(Mathf.Abs(transform.position.x), transform.position.y, transform.position.z);

        }
        mCanvas.worldCamera = Camera.main;

        IsDjiDig = isDjiDig;

        var countDjiShovel = GameController2.instance.GetMass.x;
        var countPirateShovel = GameController2.instance.GetMass.y;

        foreach (var ico in Icons)        
            if (isDjiDig) ico.sprite = DjiIcon;
            else ico.sprite = PirateIcon;
        int results = 0;

        int currLevel = (int) BufferManager.GetVar(BufferManager.Vars.CurrentLevel);
        // On levels up to 3 the Dji side gets a low roll of 1–3 only when random is 0–10, which is
        // 11 of 101 outcomes. Integer Random.Range excludes its upper bound.
        if (currLevel <= 3 && IsDjiDig)
        {
            int random = Random.Range(0, 101);
            if (random <= 10) results = Random.Range(1, 4);
            else results = Random.Range(4, 7);
        }
        else
        {
            int random = Random.Range(0, 101);
            // When the rolling side trails the other by two or more shovels, the low-roll chance
            // falls to 36 of 101 outcomes instead of 56.
            if (IsDjiDig ? countPirateShovel - countDjiShovel >= 2 : countDjiShovel - countPirateShovel >= 2)
            {
                if (random <= 35) results = Random.Range(1, 4);
                else results = Random.Range(4, 7);
            }
            else
            {
                if (random <= 55) results = Random.Range(1, 4);
                else results = Random.Range(4, 7);
            }
        }

        if (!isDjiDig && results > 4)
            results = 4;

        // The result doubles as the trigger name, so a roll of 5 sets trigger "5".
        _Animator.SetTrigger(results.ToString());
        Invoke("Destroy", 3.9f);        
    }

    void Destroy()
    {
        DestroyImmediate(gameObject);
    }
}
