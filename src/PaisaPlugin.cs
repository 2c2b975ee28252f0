/*
 * Acts as a singleton front for three ad units. Instance finds an existing component in the scene,
 * or creates one on a GameObject that survives scene loads. Initialize must run before the other
 * public methods. It loads the config asset, adds and initializes the interstitial, banner and
 * rewarded-video controllers on the same GameObject, places the banner at the bottom and starts
 * all three loads. The remaining methods forward to those controllers.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class PaisaPlugin : MonoBehaviour
{
	PaisaPluginConfigs configs;

	private InterstitialAdController interstitial;
	private BannerAdController banner;
	private RewardedVideoAdController rewardBasedVideo;

	private static PaisaPlugin _instance;

	public static PaisaPlugin Instance
	{
		get
		{
			if (_instance == null)
			{
				// Reuses a component that is already in a scene before creating a new one.
				_instance = FindObjectOfType<PaisaPlugin>();
				if (_instance == null)
				{
					_instance = CreateInstance();
				}
			}
			return _instance;
		}
	}

	private static PaisaPlugin CreateInstance()
	{
		var instance = new GameObject("PaisaPlugin").AddComponent<PaisaPlugin>();
		// Keeps the plugin and the ad controllers added to its GameObject alive across scene
		// changes.
		DontDestroyOnLoad(instance.gameObject);
		return instance;
	}

	public void Initialize()
	{
		LoadConfigs();
		ConfigureAdUnits();

		// Runs before LoadAdUnits, so the first banner view is created at the bottom.
		ChangeBannerPosition(AdPosition.Bottom);

		LoadAdUnits();
	}
	public bool IsInterstitialLoaded()
	{
		return interstitial.IsLoad();
	}

	public bool IsBannerShown()
	{
		return banner.isBannerShown;
	}
	public void ShowBanner()
	{
		banner.Show();
	}

	public void ShowInterstitial()
	{
		interstitial.Show();
	}

	public void HideBanner()
	{
		banner.Hide();
	}

	public void ChangeBannerPosition(AdPosition position)
	{
		banner.ChangeBannerPosition(position);
		banner.IsLoad();
	}

	public bool IsLoad()
	{
		return banner.IsLoad();
	}
	public void ShowRewardedVideo(Action successCallback, Action failureCallback = null, Action skipCallback = null)
	{
		rewardBasedVideo.Show(successCallback, failureCallback, skipCallback);
	}

	public bool IsRewardedVideoLoaded()
	{
		return rewardBasedVideo.IsLoad();
	}


	private void LoadConfigs()
	{
		// Expects an asset named AdsData in a Resources folder. The lines below overwrite its IDs
		// and key in memory with values from another Configs class, so only the asset's
		// testDevices are used as stored.
		configs = Resources.Load<PaisaPluginConfigs>("AdsData");
		configs.AdmobBannerID = Drasavo.MrGun.Utils.Configs.AdmobBannerID;
		configs.AdmobRewardedVideoID = Drasavo.MrGun.Utils.Configs.AdmobRewardedVideoID;
		configs.AdmobInterstitialID = Drasavo.MrGun.Utils.Configs.AdmobNonRewardedVideoID;

		configs.applovinSdkKey = Drasavo.MrGun.Utils.Configs.AppLovinKey;
	}

	private void ConfigureAdUnits()
	{
		// The controllers are added to the _instance GameObject, and each ID is trimmed of
		// surrounding whitespace before use.
		interstitial = _instance.gameObject.AddComponent<InterstitialAdController>();
		interstitial.Initialize(configs.AdmobInterstitialID.Trim(), configs.testDevices);

		banner = _instance.gameObject.AddComponent<BannerAdController>();
		banner.Initialize(configs.AdmobBannerID.Trim(), configs.testDevices);

		rewardBasedVideo = _instance.gameObject.AddComponent<RewardedVideoAdController>();
		rewardBasedVideo.Initialize(configs.AdmobRewardedVideoID.Trim(), configs.testDevices);
	}

	private void LoadAdUnits()
	{
		banner.Load();
		interstitial.Load();
		rewardBasedVideo.Load();
	}

}
