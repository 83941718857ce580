/*
 * Fills the Image by the scene loader's progress, starting from 0 on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadingIndicator : MonoBehaviour
{
    Image indicator;

    void Awake()
    {
        indicator = GetComponent<Image>();
    }

    void UpdateIndicator(float progress)
    {
        if (indicator != null)
        {
            // Image.fillAmount clamps to the 0–1 range.
            indicator.fillAmount = progress;
        }
    }

    void OnEnable()
    {
        UpdateIndicator(0);
        FenveFen.SceneLoader.OnLoadProgressChange += UpdateIndicator;
    }

    void OnDisable()
    {
        FenveFen.SceneLoader.OnLoadProgressChange -= UpdateIndicator;
    }
}
