/*
 * Unity component that, on Start, sets the AppLovin SDK key before initializing the SDK, and
 * exposes public calls that preload and show interstitial and rewarded interstitial ads.
 */
using UnityEngine;

public class ApplovinInitialization : MonoBehaviour
{

	void Start () {
        SetKey();
		Init();
	}

    public void Init()
    {
        AppLovin.InitializeSdk();
    }

    public void SetKey ()
    {
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
    }

    public void PreLoadInterst()
    {
        AppLovin.PreloadInterstitial();
    }

    public void ShowInterst()
    {
        AppLovin.ShowInterstitial();
    }

    public void PreLoadRewarded()
    {
        AppLovin.LoadRewardedInterstitial();
    }

    public void ShowRewarded()
    {
        AppLovin.ShowRewardedInterstitial();
    }
}
