/*
 * Dialog shown near a stone that offers a diamond-shovel extraction or a purchase prompt. Exactly
 * one of the two child panels is visible at a time. Each frame both panels are moved up or down,
 * depending on where the dialog sits on screen.
 */
using UnityEngine;
using FenveFen;
using UnityEngine.UI;

public class DiamondShovelUseDialog : MonoBehaviour
{
    public RectTransform DialogImage;
    public RectTransform DialogBuy;
    public float UpPosY;
    public float DownPosY;
    StoneController stone;

    void Start()
    {
        var rect = (transform as RectTransform);

        // Stretches the rect to a 4000-unit square and resets its scale, so the dialog covers a
        // large area wherever it is parented.
        rect.sizeDelta = Vector2.one * 4000;
        transform.localScale = Vector3.one;
    }

    private void Update()
    {
        // Needs Camera.main. When the dialog is above 55% of the viewport height, the panels use
        // DownPosY; otherwise they use UpPosY.
        if (Camera.main.WorldToViewportPoint(transform.position).y > 0.55f)
        {
            DialogImage.anchoredPosition = new Vector2(DialogImage.anchoredPosition.x, DownPosY);
            DialogBuy.anchoredPosition = new Vector2(DialogBuy.anchoredPosition.x, DownPosY);
        }
        else
        {
            DialogImage.anchoredPosition = new Vector2(DialogImage.anchoredPosition.x, UpPosY);
            DialogBuy.anchoredPosition = new Vector2(DialogBuy.anchoredPosition.x, UpPosY);
        }
    }

    /// <summary>
    /// Stores the stone for Use and shows the image panel, hiding the buy panel.
    /// </summary>
    public void ShovDialog(StoneController stone)
    {
        this.stone = stone;
        gameObject.SetActive(true);
        DialogImage.gameObject.SetActive(true);
        DialogBuy.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows only the buy panel and leaves the stored stone unchanged.
    /// </summary>
    public void ShovBuyDShovel()
    {
        gameObject.SetActive(true);
        DialogImage.gameObject.SetActive(false);
        DialogBuy.gameObject.SetActive(true);
    }

    /// <summary>
    /// Precondition: ShovDialog must have run first, or stone is null and this call throws.
    /// </summary>
    public void Use()
    {
        stone.ExtractByDShovel();
    }

    public void BuyDShovel()
    {
    }
}
