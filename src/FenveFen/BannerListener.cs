/*
 * Keeps a subclass informed of the ad banner's pixel size and screen anchor. On enable it reports
 * the current banner state once, then subscribes to the ads-enabled, banner show, hide and refresh
 * events. Each of these re-reads size and position from ManagerGoogle and calls the overridable
 * BannerUpdated.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace FenveFen
{
  public class BannerListener : MonoBehaviour
  {
    [ContextMenu("UpdateBanner")]
    protected void UpdateBannerPanel()
    {
      if (ManagerGoogle.Instance != null)
      {
        // Handler arguments are ignored and state is re-read here each time; nothing is reported
        // while ManagerGoogle.Instance is null.
        BannerUpdated(ManagerGoogle.Instance.GetBannerSizeInPX(), GetAnchor(ManagerGoogle.Instance.GetAdPos()));
      }
    }

    protected virtual void BannerUpdated(Vector2 sz, Vector2 anchor)
    {
    }

    protected virtual void OnEnable()
    {
      // Runs before subscribing, so a newly enabled object reflects the banner at once instead of
      // waiting for the next ad event.
      UpdateBannerPanel();
      ManagerGoogle.OnAdsEnabled += HandleAdsEnabled;
      AdsInterop.OnHideBannerAd += UpdateBannerPanel;
      AdsInterop.OnShowBannerAd += HandleShowBannerAd;
      AdsInterop.OnRefreshBannerAd += HandleRefreshBannerAd;
    }

    protected virtual void OnDisable()
    {
      // Mirrors the OnEnable subscriptions; a missed removal would leave the static events calling
      // into a disabled or destroyed component.
      ManagerGoogle.OnAdsEnabled -= HandleAdsEnabled;
      AdsInterop.OnHideBannerAd -= UpdateBannerPanel;
      AdsInterop.OnShowBannerAd -= HandleShowBannerAd;
      AdsInterop.OnRefreshBannerAd -= HandleRefreshBannerAd;
    }

    private void HandleAdsEnabled(bool param)
    {
      UpdateBannerPanel();
    }

    private void HandleShowBannerAd(bool param)
    {
      UpdateBannerPanel();
    }

    private void HandleRefreshBannerAd(AdsInterop.AdPosition pos, AdsInterop.AdSize size)
    {
      UpdateBannerPanel();
    }

    /// <summary>
    /// Maps a banner position to a normalized screen anchor with the origin at bottom-left, e.g.
    /// Top_Right gives (1, 1); positions not listed fall back to (0, 0).
    /// </summary>
    Vector2 GetAnchor(AdsInterop.AdPosition ad_position)
    {
      Vector2 anchor = Vector2.zero;
      switch (ad_position)
      {
      case AdsInterop.AdPosition.Bottom_Centered:
        anchor.y = 0;
        anchor.x = 0.5f;
        break;
      case AdsInterop.AdPosition.Top_Centered:
        anchor.y = 1;
        anchor.x = 0.5f;
        break;
      case AdsInterop.AdPosition.Bottom_Left:
        anchor.y = 0;
        anchor.x = 0;
        break;
      case AdsInterop.AdPosition.Bottom_Right:
        anchor.y = 0;
        anchor.x = 1;
        break;
      case AdsInterop.AdPosition.Top_Left:
        anchor.y = 1;
        anchor.x = 0;
        break;
      case AdsInterop.AdPosition.Top_Right:
        anchor.y = 1;
        anchor.x = 1;
        break;
      case AdsInterop.AdPosition.Middle_Centered:
        anchor.y = 0.5f;
        anchor.x = 0.5f;
        break;
      case AdsInterop.AdPosition.Middle_Left:
        anchor.y = 0.5f;
        anchor.x = 0;
        break;
      case AdsInterop.AdPosition.Middle_Right:
        anchor.y = 0.5f;
        anchor.x = 1;
        break;
      }
      return anchor;
    }
  }
}
