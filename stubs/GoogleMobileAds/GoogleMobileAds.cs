// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a plain ad service whose loads succeed (or fail when told) on the next frame and whose shows are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Test switches: FailLoads (or env ADS_FAIL=1) makes every load fail; SkipNextVideo makes the next rewarded video close without a reward.
    public static class AdsStandIn
    {
        public static bool FailLoads;
        public static bool SkipNextVideo;

        internal static bool LoadsFail { get { return FailLoads || Environment.GetEnvironmentVariable("ADS_FAIL") == "1"; } }

        // The answer to a load comes on the next frame, as the SDK's callbacks reach the main thread later.
        internal static void Later(Action action)
        {
            UnityStandIn.Engine.later.Add(action);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored in this stub, unlike the SDK's builder, which adds it to
            /// the devices that get test ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        /// <summary>
        /// Banner holds no width or height in this stub, unlike the SDK, where it is 320 by 50.
        /// </summary>
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs { }

    public abstract class AdStandIn
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        internal string adUnitId;
        internal bool loaded, destroyed;
        int loadNumber;

        internal void Load(string format)
        {
            int number = ++loadNumber;
            loaded = false;
            Debug.Log("Ads: " + format + " loading " + adUnitId);
            bool fail = AdsStandIn.LoadsFail;
            AdsStandIn.Later(() =>
            {
                if (destroyed || number != loadNumber) return;
                if (fail)
                {
                    Raise(OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
                else
                {
                    loaded = true;
                    Raise(OnAdLoaded, EventArgs.Empty);
                }
            });
        }

        internal void RaiseOpening() { Raise(OnAdOpening, EventArgs.Empty); }
        internal void RaiseClosed() { Raise(OnAdClosed, EventArgs.Empty); }

        // Handlers on destroyed objects (left on the shared rewarded video after a reset) are skipped.
        internal void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler == null) return;
            foreach (EventHandler<T> h in handler.GetInvocationList())
            {
                var owner = h.Target as UnityEngine.Object;
                if ((object)owner != null && owner == null) continue;
                h(this, args);
            }
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class BannerView : AdStandIn
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; Position = position; }
        public AdPosition Position { get; private set; }
        public bool Visible { get; private set; } = true;

        public void LoadAd(AdRequest request) { Load("banner"); }
        public void Show() { Visible = true; Debug.Log("Ads: banner shown"); }
        public void Hide() { Visible = false; Debug.Log("Ads: banner hidden"); }
        public void SetPosition(AdPosition adPosition) { Position = adPosition; }
    }

    public class InterstitialAd : AdStandIn
    {
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load("interstitial"); }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) { Debug.Log("Ads: interstitial not ready"); return; }
            loaded = false;
            Debug.Log("Ads: interstitial shown");
            RaiseOpening();
            // Closed follows Opening at once in this stub, unlike the SDK, which raises it only
            // when the user dismisses the ad.
            RaiseClosed();
        }
    }

    public class RewardBasedVideoAd : AdStandIn
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) { this.adUnitId = adUnitId; Load("rewarded video"); }
        public bool IsLoaded() { return loaded; }

        // Watched to the end it pays the reward; AdsStandIn.SkipNextVideo closes it early without one.
        public void Show()
        {
            if (!loaded) { Debug.Log("Ads: rewarded video not ready"); return; }
            loaded = false;
            bool skip = AdsStandIn.SkipNextVideo;
            AdsStandIn.SkipNextVideo = false;
            Debug.Log("Ads: rewarded video shown" + (skip ? " (skipped)" : ""));
            RaiseOpening();
            if (!skip) Raise(OnAdRewarded, new Reward());
            RaiseClosed();
        }
    }
}
