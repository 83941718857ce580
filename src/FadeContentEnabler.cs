/*
 * Hides all direct children whenever this object is enabled. It shows them again as soon as the
 * scene loader reports any loading progress above zero.
 */
using UnityEngine;

public class FadeContentEnabler : MonoBehaviour
{
    private GameObject[] children;
    
    void Awake()
    {
        // Only children present at Awake are cached; children added later are never toggled.
        children = new GameObject[transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i).gameObject;
        }
    }

    void OnEnable()
    {
        EnableChildren(false);
        // Children are hidden before subscribing, so they stay hidden until the first progress
        // report.
        FenveFen.SceneLoader.OnLoadProgressChange += OnLoadProgressChange;
    }

    void OnDisable()
    {
        FenveFen.SceneLoader.OnLoadProgressChange -= OnLoadProgressChange;
    }

    void OnLoadProgressChange(float progress)
    {
        // A report of exactly 0 keeps them hidden; any positive value shows them, and they are not
        // hidden again until the next OnEnable.
        if (progress > 0)
        {
            EnableChildren(true);
        }
    }

    void EnableChildren(bool active)
    {
        for (int i = 0; i < children.Length; i++)
        {
            children[i].SetActive(active);
        }
    }
}
