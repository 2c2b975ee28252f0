/*
 * Drives the single shared rewarded-video ad and turns its events into one of two caller
 * callbacks. Show with callbacks stores the success and skip actions, or calls the failure action
 * at once when no video is loaded. The rewarded event sets giveReward. On close, the success
 * callback runs if a reward came and the skip callback runs otherwise, then all this state is
 * reset.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class RewardedVideoAdController : AdUnitController
{
	RewardBasedVideoAd adUnit;
	Action rewardBasedVideoAdSuccessCallback;
	Action rewardBasedVideoAdSkipCallback;
	/// <summary>
	/// Set only by HandleOnAdRewarded and cleared on every close, so it applies to a single
	/// showing.
	/// </summary>
	bool giveReward;

	public void HandleOnAdRewarded(object sender, EventArgs args)
	{
		giveReward = true;
		print("HandleOnAdRewarded event received");
	}

	public override void HandleOnAdClosed(object sender, EventArgs args)
	{
		// The base call queues a reload 2 seconds later, and it does so before the callbacks run.
		base.HandleOnAdClosed(sender, args);
		if (giveReward)
		{
			if (rewardBasedVideoAdSuccessCallback != null)
			{
				rewardBasedVideoAdSuccessCallback();
			}
		}
		else
		{
			if (rewardBasedVideoAdSkipCallback != null)
			{
				rewardBasedVideoAdSkipCallback();
			}
		}
		giveReward = false;
		rewardBasedVideoAdSkipCallback = null;
		rewardBasedVideoAdSuccessCallback = null;
	}

	public override void Load()
	{
		// RewardBasedVideoAd.Instance is one shared object, so unlike the other controllers
		// nothing is destroyed here, and handlers attached once stay attached across loads.
		adUnit = RewardBasedVideoAd.Instance;
		adUnit.LoadAd(CreateAdRequest(), adUnitID);
		if (!eventsRegistered)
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

	public void Show(Action successCallback, Action failureCallback, Action skipCallback)
	{
		if (IsLoad())
		{
			rewardBasedVideoAdSuccessCallback = successCallback;
			rewardBasedVideoAdSkipCallback = skipCallback;
			adUnit.Show();
		}
		else
		{
			if (failureCallback != null)
			{
				failureCallback();
			}
		}
	}

	public override void RegisterEvents()
	{
		if (adUnit == null || eventsRegistered)
			return;

		eventsRegistered = true;
		adUnit.OnAdLoaded += HandleOnAdLoaded;
		adUnit.OnAdRewarded += HandleOnAdRewarded;
		adUnit.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		adUnit.OnAdOpening += HandleOnAdOpened;
		adUnit.OnAdClosed += HandleOnAdClosed;
		adUnit.OnAdLeavingApplication += HandleOnAdLeftApplication;
	}

	public override void UnregisterEvents()
	{
		adUnit.OnAdLoaded -= HandleOnAdLoaded;
		adUnit.OnAdRewarded -= HandleOnAdRewarded;
		adUnit.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
		adUnit.OnAdOpening -= HandleOnAdOpened;
		adUnit.OnAdClosed -= HandleOnAdClosed;
		adUnit.OnAdLeavingApplication -= HandleOnAdLeftApplication;
	}
}
