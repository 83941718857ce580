/*
 * Shows or hides the panel by firing the Show or Hide trigger on its Animator.
 */
using UnityEngine;

public class UpPanel : MonoBehaviour 
{
    public Animator _Animator;

    public void ShowPanel()
    {
        _Animator.SetTrigger("Show");
    }

    public void HidePanel()
    {
        _Animator.SetTrigger("Hide");
    }
}
