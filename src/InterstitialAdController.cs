/*
 * Manages one interstitial ad and recreates it on each Load. Unlike the banner, IsLoad reports
 * ready only once the ad itself says it has loaded, and Show does nothing until then.
 */
using GoogleMobileAds.Api;

public class InterstitialAdController : AdUnitController
{
    InterstitialAd adUnit;

    public override void Load()
    {
        if (adUnit != null)
        {
            adUnit.Destroy();
            // The handlers were attached to the destroyed ad, so clearing the flag lets
            // RegisterEvents below attach them to the new one.
            eventsRegistered = false;
        }

        adUnit = new InterstitialAd(adUnitID);
        adUnit.LoadAd(CreateAdRequest());
        // Called unconditionally here, because RegisterEvents itself returns early when the
        // handlers are already registered.
        RegisterEvents();
    }

    public override bool IsLoad()
    {
        return adUnit != null && adUnit.IsLoaded();
    }

    public override void Show()
    {
        if (IsLoad())
        {
            adUnit.Show();
        }
    }

    public override void RegisterEvents()
    {
        if (adUnit == null || eventsRegistered)
            return;

        eventsRegistered = true;
        adUnit.OnAdLoaded += HandleOnAdLoaded;
        adUnit.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        adUnit.OnAdOpening += HandleOnAdOpened;
        adUnit.OnAdClosed += HandleOnAdClosed;
        adUnit.OnAdLeavingApplication += HandleOnAdLeftApplication;
    }

    public override void UnregisterEvents()
    {
        adUnit.OnAdLoaded -= HandleOnAdLoaded;
        adUnit.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        adUnit.OnAdOpening -= HandleOnAdOpened;
        adUnit.OnAdClosed -= HandleOnAdClosed;
        adUnit.OnAdLeavingApplication -= HandleOnAdLeftApplication;
    }
}
