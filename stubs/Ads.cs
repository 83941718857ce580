// Stand-in for the ad plug-in (ManagerGoogle, AdsInterop): one banner of 320x50 px at a position, shown while
// ads are enabled; the enabled flag is kept in PlayerPrefs ("ads_enabled") so an ad removal purchase lasts.
using System;
using UnityEngine;

public static class AdsInterop
{
    public enum AdPosition { Bottom_Centered, Top_Centered, Bottom_Left, Bottom_Right, Top_Left, Top_Right, Middle_Centered, Middle_Left, Middle_Right }
    public enum AdSize { Banner }

    public static event Action OnHideBannerAd;
    public static event Action<bool> OnShowBannerAd;
    public static event Action<AdPosition, AdSize> OnRefreshBannerAd;

    public static bool bannerShown { get; private set; }
    public static AdPosition bannerPosition { get; private set; }
    public static AdSize bannerSize { get; private set; }

    static AdsInterop() { Simulation.OnReset += () => bannerShown = false; }

    public static void ShowBannerAd(AdPosition position, AdSize size)
    {
        bannerShown = true; bannerPosition = position; bannerSize = size;
        Debug.Log("Ads: banner shown at " + position);
        OnShowBannerAd?.Invoke(true);
    }

    public static void HideBannerAd()
    {
        bannerShown = false;
        Debug.Log("Ads: banner hidden");
        OnHideBannerAd?.Invoke();
    }

    public static void RefreshBannerAd(AdPosition position, AdSize size)
    {
        bannerPosition = position; bannerSize = size;
        Debug.Log("Ads: banner moved to " + position);
        OnRefreshBannerAd?.Invoke(position, size);
    }
}

public class ManagerGoogle : MonoBehaviour
{
    const string EnabledKey = "ads_enabled";
    public static ManagerGoogle Instance { get; private set; }
    public static event Action<bool> OnAdsEnabled;
    public AdsInterop.AdPosition adPosition = AdsInterop.AdPosition.Bottom_Centered;

    public bool adsEnabled => PlayerPrefs.GetInt(EnabledKey, 1) == 1;

    void Awake() { Instance = this; }
    void Start() { if (adsEnabled) AdsInterop.ShowBannerAd(adPosition, AdsInterop.AdSize.Banner); }

    public void EnableAdmob() { SetEnabled(true); AdsInterop.ShowBannerAd(adPosition, AdsInterop.AdSize.Banner); OnAdsEnabled?.Invoke(true); }
    public void DisableAdmob() { SetEnabled(false); AdsInterop.HideBannerAd(); OnAdsEnabled?.Invoke(false); }

    void SetEnabled(bool on) { PlayerPrefs.SetInt(EnabledKey, on ? 1 : 0); PlayerPrefs.Save(); }

    public Vector2 GetBannerSizeInPX() => AdsInterop.bannerShown ? new Vector2(320, 50) : Vector2.zero;
    public AdsInterop.AdPosition GetAdPos() => AdsInterop.bannerShown ? AdsInterop.bannerPosition : adPosition;
}
