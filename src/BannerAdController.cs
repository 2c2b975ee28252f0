/*
 * Wraps one banner view. Load destroys any previous view and creates a new one at the stored
 * position. ChangeBannerPosition moves a live banner and also remembers the position for later
 * loads. Show and Hide toggle visibility and track it in isBannerShown. IsLoad only checks that a
 * view object exists, not that an ad has arrived.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class BannerAdController : AdUnitController
{
    /// <summary>
    /// Load reads this flag, so a reloaded banner keeps the visibility that the previous one had.
    /// </summary>
    public bool isBannerShown;
    AdPosition adUnitPosition;
    BannerView adUnit;

    public void Hide()
    {
        if (IsLoad())
        {
            adUnit.Hide();
            isBannerShown = false;
        }
    }

    public void ChangeBannerPosition(AdPosition position)
    {
        if (IsLoad())
        {
            adUnit.SetPosition(position);
        }
        // Stored even when there is no view yet, so the next Load creates the banner at this
        // position.
        adUnitPosition = position;
    }

    public override void Load()
    {
        if (adUnit != null)
        {
            adUnit.Destroy();
            // The new view has no handlers attached, so the flag is cleared to let RegisterEvents
            // below attach them.
            eventsRegistered = false;
        }

        adUnit = new BannerView(adUnitID, AdSize.Banner, adUnitPosition);
        // A new banner starts hidden and becomes visible only through Show, unless it replaces a
        // shown one: then it is shown again once it has loaded.
        if (!isBannerShown)
            adUnit.Hide();
        adUnit.LoadAd(CreateAdRequest());
        if (!eventsRegistered)
            RegisterEvents();
    }

    public override bool IsLoad()
    {
        return adUnit != null;
    }

    public override void Show()
    {
        if (IsLoad())
        {
            adUnit.Show();
            isBannerShown = true;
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
