/*
 * Holds the ad unit IDs, the AppLovin SDK key and the test device IDs as an asset created from the
 * PaisaPlugin/Configs menu. PaisaPlugin loads it by the name AdsData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AdsData", menuName = "PaisaPlugin/Configs", order = 1)]
public class PaisaPluginConfigs : ScriptableObject
{
    [Header("Admob Keys")]
    public string AdmobBannerID = string.Empty;
    public string AdmobInterstitialID = string.Empty;
    public string AdmobRewardedVideoID = string.Empty;

    [Header("Applovin SDK Keys")]
    public string applovinSdkKey = string.Empty;

    [Header("Test Devices")]
    public string[] testDevices = {
		 "YOUR_TEST_DEVICE_ID"
	};
}
