/*
 * Forwards clicks to GameController.Dig. While the button is interactable, it shakes every 2.5 s,
 * starting after 2 s.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GoButton : MonoBehaviour
{
    Button btn;

    public void Dig()
    {
        GameController.instance.Dig();
    }

    void Start()
    {
        btn = GetComponent<Button>();
        InvokeRepeating("ShakeBtn", 2f, 2.5f);
    }

    void ShakeBtn()
    {
        if (btn.interactable)
            transform.DOShakePosition(2f, 10f);
    }
}
