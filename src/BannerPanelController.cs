/*
 * Resizes and places a UI panel around the banner ad each time BannerUpdated reports the banner's
 * size and anchor, padding it by margin. The panel is anchored and pivoted at the banner's anchor.
 * GetPos and GetAxisOffset then shift it so the padding spreads outward from the anchored edge.
 * Changing Margin reapplies the layout at once through UpdateBannerPanel.
 */
using FenveFen;
using UnityEngine;

public class BannerPanelController : BannerListener 
{
    private RectTransform panel;

	/// <summary>
	/// Fraction of the banner height added as padding to both width and height.
	/// </summary>
	protected float margin = 0.2f;														// Margin between banner and ad rect
	public float Margin
	{
		get 
		{
			return margin;
		}
		set 
		{
			margin = value;
			UpdateBannerPanel ();
		}
	}

	private void Awake()
	{
		// Cached here; BannerUpdated does nothing until it is set.
		panel = GetComponent<RectTransform>();
	}

    protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
    {
        // Skips all work when ManagerGoogle has no instance. Example: sz (320,50) with margin 0.2
        // gives off 10, size (330,60); anchor (0.5,0) places the panel at (0,-5).
        if (ManagerGoogle.Instance != null && panel != null)
        {
            float off = sz.y * margin;
            sz.x += off;
            sz.y += off;
            panel.sizeDelta = sz;
            panel.pivot = anchor;
            panel.anchorMax = anchor;
            panel.anchorMin = anchor;
            panel.anchoredPosition = GetPos(off, anchor);
        }
    }

	private Vector2 GetPos(float delta_size, Vector2 pivot)
	{
		// Half the padding is used, so at an edge anchor the panel reaches past the banner by
		// off/2 on that side.
		delta_size /= 2;
		return new Vector2 (GetAxisOffset(delta_size, pivot.x), GetAxisOffset(delta_size, pivot.y));
	}

	/// <summary>
	/// Only pivot values of exactly 0 or 1 move the panel, by minus or plus offset; any other
	/// pivot, such as 0.5, gives 0.
	/// </summary>
	private float GetAxisOffset(float offset, float pivot)
	{
		float pos = 0;
		if (pivot == 0) 
		{
			pos -= offset;
		} 
		if (pivot == 1) 
		{
			pos += offset;
		}
		return pos;
	}
}
