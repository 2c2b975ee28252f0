using UnityEngine;
using System;
using Drasavo.MrGun.UI;

public class AndroidCustomAPI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Module.isAdShow passes the native reward through it.
	/// </summary>
	public static AndroidCustomAPI instance;
	/// <summary>
	/// Stores this component as the static instance and renames its GameObject to the class name,
	/// "AndroidCustomAPI". DontDestroyOnLoad keeps it across scene loads, so reward callbacks still
	/// find it after a scene change.
	/// </summary>
	void Awake()
	{
		instance = this;
		gameObject.name = this.GetType().ToString();
		DontDestroyOnLoad(this);
	}
    /// <summary>
    /// Routes a reward by exact, case-sensitive tag match to the matching view controller's success
    /// callback. An unmatched tag does nothing, and a null tag throws at the first Equals.
    /// </summary>
    public void OnRewardCall(string adtype)
    {
        Debug.Log("qq  AndroidCustomAPI.OnRewardCallback(), adtype is " + adtype);
        if (adtype.Equals("GameOverView"))
        {
            Debug.Log("");
            GameOverViewController.Instance.RewardedVideoSuccessCallback();
        }
        if (adtype.Equals("GunStoreView"))
        {
            Debug.Log("");
            GunStoreViewController.Instance.RewardedVideoSuccessCallback();
        }
        if (adtype.Equals("HerosStoreView"))
        {
            Debug.Log("");
            HerosStoreViewController.Instance.RewardedVideoSuccessCallback();
        }
        if (adtype.Equals("ReviveGameView"))
        {
            Debug.Log("");
            ReviveGameViewController.Instance.RewardedVideoSuccessCallback();
        }
    }
    public void OnTestCall(string str)
    {
    }
}


class Module {
    /// <summary>
    /// Needs an AndroidCustomAPI to have run Awake first, for example through InitAndroidCustomAPI.
    /// Until then instance is null and this call throws.
    /// </summary>
    public static void isAdShow(string adtype) {
        AndroidCustomAPI.instance.OnRewardCall(adtype);
        
    }
	public static void isAdShowFailed() {
		Debug.Log("qq  isAdShowFailed");
		// Each call builds a new Java SDKAssist object just to invoke its static showFailed
		// method.
		AndroidJavaObject sdkAssist = new AndroidJavaObject("com.studio.shell.assist.SDKAssist");
		sdkAssist.CallStatic("showFailed");
	}
    public static void isAdShowWin()
    {
        Debug.Log("xxz, kyxShowWin");
        AndroidJavaObject sdkAssist = new AndroidJavaObject("com.studio.shell.assist.SDKAssist");
        sdkAssist.CallStatic("showWin");
    }
    /// <summary>
    /// Maps indexes 0 to 5 to a label made of an amount followed by "Coins"; for example, index 0
    /// gives "10000Coins". Any other index returns an empty string.
    /// </summary>
    public static string getCoinPriceStr(int index) {
		string s = "";
		switch (index) {
		case 0:
			s = 10000 + "Coins";
			break;
		case 1:
			s = 20000 + "Coins";
			break;
		case 2:
			s = 40000 + "Coins";
			break;
		case 3:
			s = 60000 + "Coins";
			break;
		case 4:
			s = 100000 + "Coins";
			break;
		case 5:
			s = 200000 + "Coins";
			break;
		}
		return s;
	}
	/// <summary>
	/// Maps indexes 1 to 6 to a coin amount; for example, index 1 gives 10000. Any other index,
	/// including 0, returns 0.
	/// </summary>
	public static int getCoinPriceInt(int index) {
		int i =0;
		switch (index) {
		case 1:
			i = 10000;
			break;
		case 2:
			i = 20000;
			break;
		case 3:
			i = 40000;
			break;
		case 4:
			i = 60000;
			break;
		case 5:
			i = 100000;
			break;
		case 6:
			i = 200000;
			break;
		}
		return i;
	}

	public static void InitAndroidCustomAPI() {
		GameObject go = new GameObject("AndroidCustomAPI");
		go.AddComponent<AndroidCustomAPI>();
		UnityEngine.Object.DontDestroyOnLoad(go);
	}
    public static bool isRewardLoaded(String tag)
    {
        Debug.Log("xxz, isAvailable");
		// Off Android this returns false without touching the Java side.
		if (Application.platform != RuntimePlatform.Android) 
		{
			return false;
		}
        AndroidJNIHelper.debug = false;
        // The using block disposes the Java class handle once the static isIncentivizedAvailable
        // call has returned its result for the tag.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.studio.shell.assist.SDKAssist"))
        {
            object[] parameters = { tag };
            return jc.CallStatic<bool>("isIncentivizedAvailable", parameters);
        }
    }
    public static void ThrowNull(){
		throw new System.NullReferenceException();
	}
	public static void isRemoveAds() {
		Debug.Log("xxz, RemoveAds");
		AndroidJavaObject sdkAssist = new AndroidJavaObject("com.studio.shell.assist.SDKAssist");
		sdkAssist.CallStatic("onNoAd");
	}
}
