/*
 * Defines the shared base for ad-unit components. Initialize stores the unit ID and test device
 * list, CreateAdRequest builds every request from them, and subclasses supply Load, IsLoad, Show
 * and the event wiring. Unity's OnEnable and OnDisable attach and detach the handlers. The failure
 * and close handlers schedule a fresh Load through a coroutine, so a unit retries after a failed
 * load and reloads after each close.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public abstract class AdUnitController : MonoBehaviour
{
    [NonSerialized]
    public string adUnitID = string.Empty;
    [NonSerialized]
    public bool eventsRegistered;

    [NonSerialized]
    public string[] testDevices;

    public virtual void Initialize(string adID, string[] testDevcs)
    {
        adUnitID = adID;
        testDevices = testDevcs;
    }

    public virtual AdRequest CreateAdRequest()
    {
        var builder = new AdRequest.Builder();
        // Requires Initialize to have run first, because foreach over a null testDevices array
        // throws.
        foreach (var device in testDevices)
        {
            builder.AddTestDevice(device);
        }
        return builder.Build();
    }

    void OnEnable()
    {
        RegisterEvents();
    }

    void OnDisable()
    {
        UnregisterEvents();
    }

    public abstract void Load();

    public abstract bool IsLoad();

    public abstract void Show();

    public abstract void RegisterEvents();

    public abstract void UnregisterEvents();

    #region Event Handler

    public virtual void HandleOnAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public virtual void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Retries 5 seconds later, and each further failure lands here again and schedules another
        // retry.
        StartCoroutine(DelayLoadAd(5));
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public virtual void HandleOnAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public virtual void HandleOnAdClosed(object sender, EventArgs args)
    {
        // Requests a replacement ad 2 seconds after the current one closes.
        StartCoroutine(DelayLoadAd(2));
        print("HandleAdClosed event received");
    }

    public virtual void HandleOnAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    /// <summary>
    /// WaitForSeconds counts scaled game time, so with Time.timeScale at 0 the reload is held back.
    /// </summary>
    IEnumerator DelayLoadAd(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Load();
    }

    #endregion
}
