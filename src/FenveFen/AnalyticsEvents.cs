/*
 * Names the events sent to analytics; SceneLoader logs LogScreen with the scene name before each
 * scene load.
 */
namespace FenveFen
{
    /// <summary>
    /// Events sent through AnalyticsManager.LogEvent.
    /// </summary>
    public enum AnalyticsEvents
    {
        LogScreen,
        Custom,
        StartApplication,
        CloseApplication,
        BannerClicked,
        InterstitialClicked,
        OpenPub,
        OpenPromo,
        NeatPlugError,
        HomeAdsError,
        LevelComplete
    }
}
