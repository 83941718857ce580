// The services: ad removal purchase, banner layout, screen analytics and push news.
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServicesTests : GameTest
{
    public ServicesTests() : base(false) { }

    [Fact]
    public void AdRemovalIsRefusedUnpaidAndDisablesAdsOnlyWhenApproved()
    {
        // Services tests boot the game themselves, so any setup can run before Host.Start.
        Host.Start();
        Run("wait 1");
        int failures = 0, successes = 0;
        System.Action failed = () => failures++;
        System.Action<BillingManager.Products, bool> succeeded = (p, c) => successes++;
        BillingManager.OnPurchaseFailure += failed;
        BillingManager.OnPurchaseSucceded += succeeded;
        // After the first call the billing manager reports being initialized. After the second
        // call exactly one failure has been raised, because no purchase was approved.
        Run("call BillingManager.Instance.Purchase SKU_ADMOB");
        Assert.True(BillingManager.Instance.IsInitialized);
        Run("call BillingManager.Instance.Purchase SKU_ADMOB");
        Assert.Equal(1, failures);
        // While ads are active the banner measures 320 × 50 px.
        Assert.Equal(new Vector2(320, 50), ManagerGoogle.Instance.GetBannerSizeInPX());
        // Approving the next purchase lets the third call succeed, which sets the banner size to
        // zero.
        UnityPurchasing.ApproveNextPurchase();
        Run("call BillingManager.Instance.Purchase SKU_ADMOB");
        BillingManager.OnPurchaseFailure -= failed;
        BillingManager.OnPurchaseSucceded -= succeeded;
        Assert.Equal(1, successes);
        Assert.Equal(Vector2.zero, ManagerGoogle.Instance.GetBannerSizeInPX());
        // Restoring purchases is refused on LinuxPlayer, and the message naming the platform is
        // checked.
        Run("call BillingManager.Instance.RestoreProducts");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", Output);
    }

    [Theory]
    [InlineData(AdsInterop.AdPosition.Bottom_Centered, 0.5f, 0f)]
    [InlineData(AdsInterop.AdPosition.Top_Left, 0f, 1f)]
    [InlineData(AdsInterop.AdPosition.Middle_Right, 1f, 0.5f)]
    [InlineData(AdsInterop.AdPosition.Top_Right, 1f, 1f)]
    public void BannerPanelAndColliderFollowTheBanner(AdsInterop.AdPosition position, float ax, float ay)
    {
        Host.Start();
        Run("wait 1");
        AdsInterop.RefreshBannerAd(position, AdsInterop.AdSize.Banner);
        var panel = (RectTransform)Host.Find("Canvas/BannerPanel").transform;
        // The panel is the banner's size plus 10 px in each direction. Its pivot and min anchor
        // sit at the banner's corner fraction (ax, ay).
        Assert.Equal(new Vector2(330, 60), panel.sizeDelta);
        Assert.Equal(new Vector2(ax, ay), panel.pivot);
        Assert.Equal(new Vector2(ax, ay), panel.anchorMin);
        // A centred axis gets 0, and any other axis gets ±5. Top_Left, for example, gives (-5, 5).
        Assert.Equal(new Vector2(ax == 0.5f ? 0 : ax * 10 - 5, ay == 0.5f ? 0 : ay * 10 - 5), panel.anchoredPosition);
        var box = Host.Find("BannerCollider").GetComponent<BoxCollider2D>();
        // Pixels convert to world units at 10 per 1080 px, so w = 320 · 10 / 1080 ≈ 2.963 and h ≈
        // 0.463. The box is w + 0.2h wide and 1.2h high. Its offset moves it inward by half its
        // size: +w/2 at ax 0 and -w/2 at ax 1.
        float h = 50 * 10f / 1080, w = 320 * 10f / 1080;
        Assert.True(new Vector2(w + h * 0.2f, h * 1.2f) == box.size);
        Assert.True(new Vector2(w / 2 * (1 - 2 * ax), h / 2 * (1 - 2 * ay)) == box.offset);
        // The collider's object sits at the world point of the banner's screen corner on a 1920 ×
        // 1080 screen.
        Assert.True((Vector2)Camera.main.ScreenToWorldPoint(new Vector3(1920 * ax, 1080 * ay)) == (Vector2)box.transform.position);
        // Disabling AdMob shrinks the panel to zero size.
        ManagerGoogle.Instance.DisableAdmob();
        Assert.Equal(Vector2.zero, panel.sizeDelta);
    }

    [Fact]
    public void ScreenSwitchesAreLogged()
    {
        Host.Start();
        Run("wait 1");
        Assert.Contains("GoogleAnalytics.LogScreen(MainMenu)", Output);
        Assert.Contains("Analytics.CustomEvent LogScreen {screen=MainMenu}", Output);
    }

    [Fact]
    public void PushNewsIsReadFlaggedLoadedAndMarkedRead()
    {
        var server = new HttpListener();
        // The port falls between 18000 and 18999 and depends on the process id, like the prefs
        // folder in the harness.
        int port = 18000 + System.Environment.ProcessId % 1000;
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // The listener answers a single request with the fixed bytes below.
        server.BeginGetContext(r =>
        {
            var c = server.EndGetContext(r);
            var png = new byte[24] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 32 };
            c.Response.OutputStream.Write(png, 0, png.Length);
            c.Response.Close();
        }, null);
        // The news is set before Host.Start, so the service finds it when it boots.
        PushPlugin.SetNews("1", "Title", "http://127.0.0.1:" + port + "/news.png", "Text", "1", "pkg.id");
        int updates = 0;
        Sprite icon = null;
        ObtavelPushService.NewsDataCallback updated = (s, t, d) => { updates++; icon = s; };
        ObtavelPushService.OnDataUpdated += updated;
        Host.Start();
        var push = ObtavelPushService.Instance;
        Assert.True(push.AreNewsAvailable());
        push.PSShowNews(false);
        Assert.Equal("Title", push.pstitle);
        // Steps for up to 200 frames, sleeping 10 ms each, until the icon arrives from the
        // listener.
        for (int i = 0; i < 200 && icon == null; i++) { Simulation.Step(); Thread.Sleep(10); }
        ObtavelPushService.OnDataUpdated -= updated;
        server.Stop();
        // Two updates are expected, the last one carrying the 64-pixel-wide icon. Showing the news
        // marks it read, so the first field becomes "0".
        Assert.Equal(2, updates);
        Assert.Equal(64, icon.texture.width);
        Assert.Equal("0", push.PSGetNews()[0]);
        // A delay of 60 is stored as 60 × 1000 = 60000 ms.
        push.PSShowNotif(60, "t", "x");
        Assert.Equal(60000, PushPlugin.notifications[0].delayMs);
        push.PSCancelNotif();
        Assert.Empty(PushPlugin.notifications);
        // The action opens the market page for the package id given to SetNews.
        push.PSRunAction();
        Assert.Contains("Application.OpenURL market://details?id=pkg.id", Output);
    }

    [Fact]
    public void ShowNewsSwapsTheScenesUnlessThereIsNoNews()
    {
        // The main scene and the news holder are built directly, without booting, and handed to a
        // new service.
        var main = new GameObject("Main");
        var news = Kit.Holder("NewsPrefab");
        var push = new GameObject("Push").Add<ObtavelPushService>(p => { p.PNMainScene = main; p.PNNewsScene = news; });
        // With "-1" there is no news, so the main scene stays active.
        push.psisnews = "-1";
        push.PSShowNews(true);
        Assert.True(main.activeSelf);
        push.psisnews = "1";
        push.PSShowNews(true);
        Assert.False(main.activeSelf);
        Assert.True(push.isNewsOpened());
        // Closing and opening again leaves a single news clone.
        push.PSShowNews(false);
        push.PSShowNews(true);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "NewsPrefab(Clone)");
        // Closing restores the main scene, and afterwards no news is available.
        push.PSShowNews(false);
        Assert.True(main.activeSelf);
        Assert.False(push.isNewsOpened());
        Assert.False(push.AreNewsAvailable());
    }
}
